/*
 * Holds one reading of auxiliary and bus voltages, split into positive and negative lists, plus
 * per-clock OK flags. The constructor rejects any null array and then stores each array as a
 * read-only collection. The setters are private, so the lists can't be replaced after
 * construction.
 */
using System;
using System.Collections.ObjectModel;
using DalroVio.Extensions;
using System.Collections.Generic;

namespace DalroVio.Audio.Common
{
    public class VoltagesStatus
    {
        public ReadOnlyCollection<double> PositiveAuxiliaryVoltages
        {
            get;
            private set;
        }

        public ReadOnlyCollection<double> NegativeAuxiliaryVoltages
        {
            get;
            private set;
        }

        public ReadOnlyCollection<double> PositiveBusVoltages
        {
            get;
            private set;
        }

        public ReadOnlyCollection<double> NegativeBusVoltages
        {
            get;
            private set;
        }

        public ReadOnlyCollection<bool> IsClockOk
        {
            get;
            private set;
        }

        public VoltagesStatus(double[] positiveAuxiliaryVoltages, double[] negativeAuxiliaryVoltages, double[] positiveBusVoltages, double[] negativeBusVoltages, bool[] clocks)
        {
            // Checks run in parameter order, so with several nulls the exception names the first
            // one; each name passed matches its parameter.
            if (positiveAuxiliaryVoltages == null)
            {
                throw new ArgumentNullException("positiveAuxiliaryVoltages");
            }

            if (negativeAuxiliaryVoltages == null)
            {
                throw new ArgumentNullException("negativeAuxiliaryVoltages");
            }

            if (positiveBusVoltages == null)
            {
                throw new ArgumentNullException("positiveBusVoltages");
            }

            if (negativeBusVoltages == null)
            {
                throw new ArgumentNullException("negativeBusVoltages");
            }

            if (clocks == null)
            {
                throw new ArgumentNullException("clocks");
            }

            // Assignment starts only after all five checks pass. Array lengths are not compared,
            // so the lists may differ in count.
            PositiveAuxiliaryVoltages = positiveAuxiliaryVoltages.AsReadOnly();
            NegativeAuxiliaryVoltages = negativeAuxiliaryVoltages.AsReadOnly();
            PositiveBusVoltages = positiveBusVoltages.AsReadOnly();
            NegativeBusVoltages = negativeBusVoltages.AsReadOnly();

            IsClockOk = clocks.AsReadOnly();
        }

    }
}
