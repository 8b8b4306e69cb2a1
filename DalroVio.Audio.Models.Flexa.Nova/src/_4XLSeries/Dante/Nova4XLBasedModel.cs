/*
 * Fixes the channel and flow counts shared by 4XL Dante models and builds the model name from the
 * power rating.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;

namespace DalroVio.Audio.Models.Flexa.Nova._4XLSeries.Dante {
    public abstract class Nova4XLBasedModel : NovaDanteModel.WithUniversoAndDmdCanSupport {

        public override int NumberOfDanteOuts => 8;
        public override int NumberOfDanteSources => 4;

        public override int TransmitFlows => 8;
        public override int ReceiveFlows => 4;

        public override int NumberOfInputChannels => 4;
        public override int NumberOfOutputChannels => 4;


        /// <summary>
        /// For power "12K" the base receives "4XL-12K" and "12K".
        /// </summary>
        protected Nova4XLBasedModel(String power)
            : base($"4XL-{power}", power) { }
    }
}
