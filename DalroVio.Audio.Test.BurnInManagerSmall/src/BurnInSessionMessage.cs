using System;
using DalroVio.Audio.Test.BurnInTypes;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    /// <summary>
    /// One line of a session's message log, with the test plan position it was written at.
    /// </summary>
    [Serializable]
    public class BurnInSessionMessage
    {
        public TimeStamp TimeStamp;
        public TestplanReference TestplanReference;
        public string Message;

        public BurnInSessionMessage()
        {
            TimeStamp = new TimeStamp();
            TestplanReference = new TestplanReference();
            Message = "";
        }

        public BurnInSessionMessage(int Slot, int Step, int Loop, int Measure, string Msg, DateTime Time)
        {
            TimeStamp = new TimeStamp(Time);
            TestplanReference = new TestplanReference(Slot, Step, Loop, Measure);
            Message = Msg;
        }
    }
}
