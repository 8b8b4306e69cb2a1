namespace DalroVio.Audio.Models.Flexa
{
    public static class EqConstants
    {
        #region Input
        public const int MAX_INPUT_EQ_EDITABLE_LAYERS = 3;
        /// <summary>
        /// Equals MAX_INPUT_EQ_EDITABLE_LAYERS times MAX_INPUT_EQ_FILTERS_PER_LAYER. Keep the three
        /// in step.
        /// </summary>
        public const int MAX_INPUT_EQ_EDITABLE_FILTERS = 96;//Max layer 1 + 2 + 3 = 32+32+32=96
        public const int MAX_INPUT_EQ_FILTERS_PER_LAYER = 32;//Max layer 1 or 2 or 3 filters count
        public const int MAX_PREOUT_EQ_FILTERS = 11;
        #endregion Input

        #region Output
        /// <summary>
        /// User filters per output, separate from the summed MAX_OUT_EQ_FILTERS budget.
        /// </summary>
        public const int MAX_USER_EQ_FILTERS = 4;
        //The max number of filters enabled of one of the layer, because
        //every enabled filters in all layers are summed up together in one single layer
        public const int MAX_OUT_EQ_FILTERS = 32; 

        /// <summary>
        /// Bands of the dynamic equalizer of an output (layer 0), as the protocol maps them.
        /// </summary>
        public const int MAX_DYNAMIC_EQ_FILTERS = 3;
        #endregion Output
    }
}
