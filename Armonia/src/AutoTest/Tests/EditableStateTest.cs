/*
 * Runs each selected entity's own auto test of the configured Type, passing ValuesDictionary as
 * input, and passes only if every test succeeds. BeforeExecuteTest rejects the run when any entity
 * does not implement IMainAutoTesets, which keeps the cast in ExecuteTest valid. The outcome is
 * kept in m_internalFail for ValidateTest.
 */
using Armonia.Model;
using DalroVio.Audio.Windows.Interfaces;
using System.Collections.Generic;
using System.Linq;
using IMainAutoTesets = DalroVio.Audio.Entities.AutoTests.IMainAutoTesets;

namespace Armonia.AutoTest.Tests
{
    public class EditableStateTest : BaseEntityTest
    {
        private bool m_internalFail;

        public Dictionary<string, object> ValuesDictionary { get; set; }

        public EditableStateTest() 
        {
            ValuesDictionary = new Dictionary<string, object>();
        }

        public override bool BeforeExecuteTest(Model.Host host)
        {
            var result = base.BeforeExecuteTest(host);

            if (result == false)
                return false;

            foreach (var entity in m_entities)
            {
                if (entity is IMainAutoTesets == false)
                {
                    AutoTestLogger.GetInstance().AddLog($"Entity {entity.LinkId} can't do tests", DalroVio.Diagnostics.Logging.LogMessageType.Error);
                    return false;
                }
            }

            return true;
        }

        public override void ExecuteTest(Model.Host host)
        {
            m_internalFail = false;

            // All stops at the first entity whose test returns false, so the entities after it are
            // not tested in that run.
            if (m_entities.All(entity => ((IMainAutoTesets)entity).ExecuteAutoTest((DalroVio.Audio.Entities.AutoTests.AutoTestType)Type, ValuesDictionary)))
                return;

            // The flag is reset at the start of each run, so a failure does not carry over if the
            // same instance runs again.
            m_internalFail = true;
        }

        public override bool ValidateTest(Model.Host host)
        {
            return m_internalFail == false;
        }
    }
}
