using System;
using System.Collections.Generic;
using DalroVio.Extensions;

namespace DalroVio.Diagnostics.Logging;

/// <summary>
/// Generates a Log Message with a list of comma separated values from parameters passed in
/// </summary>
/// <typeparam name="T">An umbrella class for all typed of parameters</typeparam>
public class CsvMessage<T> : LogMessage
{
    #region Private data **************************************************************

    const int CSV_VALUES_PADDING = 25;

    #endregion


    #region Message generation functions **********************************************

    private static string generateCsvMessage(IEnumerable<T> values)
    {
        string message = string.Empty;
        foreach (var val in values)
        {
            message += $"{val}# ";
        }
        // Each value appends at least "# ", so this is shorter only when there are no values.
        // Example: values "1,5" and "2" give "1,5# 2# ", then "1.5# 2# ", then "1.5, 2, ". The
        // trailing two characters are removed to give "1.5, 2". The replacements keep the length,
        // so message.Length still points at the last ", ".
        if (message.Length < 2) return message;
        //Do not use localization dependent characters
        //Since asdialog log must be imported in a .csv file we have to specify the correct separator
        return message.Replace(',', '.').Replace('#', ',').Remove(message.Length - 2);
    } 

    #endregion


    #region Construction ***************************************************************

    /// <summary>
    /// Constructs a Log Message in csv message format from the supplied values.
    /// </summary>
    /// <param name="timestamp"></param>
    /// <param name="values"></param>
    public CsvMessage(DateTime timestamp, IEnumerable<T> values) :
        base(timestamp, LogMessageType.Measurement, string.Empty)
    {
        SetText(generateCsvMessage(values));
    }

    #endregion


    #region Public attributes **********************************************************

    /// <summary>
    /// Gets the ASCII representation of this class.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // MinValue means no timestamp, so only the values are returned. Otherwise the values are
        // right-aligned to at least 25 characters.
        return (Timestamp == DateTime.MinValue) ?
            Text :
            Timestamp.ToANSIString() + ", " + Text.PadLeft(CSV_VALUES_PADDING);
    } 

    #endregion
}
