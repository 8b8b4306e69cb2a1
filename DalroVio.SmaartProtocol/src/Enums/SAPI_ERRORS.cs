namespace DalroVio.SmaartProtocol.Enums
{
    // use these in the error messages of responces
    public enum SAPI_ERRORS
    {
        /// <summary>
        /// Codes below 100 are internal and codes from 100 up are request errors.
        /// </summary>
        SapiErrNoError = 0,
        SapiErrInternal = 1,
        SapiErrInvalidRequest = 100,
        SapiErrInvalidAPIVersion = 101,
        SapiErrInvalidCmd = 102,
        SapiErrInvalidParams = 103,
        SapiErrMeasFailedStart = 104,
        SapiErrMeasNotRunning = 105,
    }
}
