/*
 * Converts a cell's text to a value; the generic variant hides the untyped Convert with a typed
 * one.
 */
using System;

namespace it.aldalia.Framework.Client.Excel {
    public interface IWblColumnConverter {
        object Convert(string input);
    }

    public interface IWblColumnConverter<T> : IWblColumnConverter {
        new T Convert(string input);
    }
}
