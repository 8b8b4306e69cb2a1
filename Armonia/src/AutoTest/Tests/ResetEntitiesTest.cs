/*
 * Resets the status tree of every entity in m_entities inside one system-busy operation, waits
 * five seconds, then checks each entity with IsInitialized. ExecuteTest records any failure in
 * m_failInitialize, which ValidateTest reads afterwards, so ExecuteTest must run first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Armonia.Common.Services;
using Armonia.Model;
using Caliburn.Micro;
using Newtonsoft.Json;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace Armonia.AutoTest.Tests
{
	public class ResetEntitiesTest : BaseEntityTest
	{
		readonly List<RemoteableEntity> m_resettedEntities;
		bool m_failInitialize;

		public int MaxResetTime { get; set; }

		public ResetEntitiesTest()
		{
			MaxResetTime = 15;
			m_resettedEntities = new List<RemoteableEntity>();
		}

		public override void ExecuteTest(Host host)
		{
			// Cleared on each run so a failure from an earlier run does not carry over.
			m_failInitialize = false;
			m_resettedEntities.AddRange(m_entities);

			var management = IoC.Get<IAudioSystemManagementService>();
			management.DoSystemBusyOperation(true, () =>
			{
				foreach (var entity in m_entities)
				{
					management.ResetEntityStatusTree(entity, false, true);
				}

				return true;
			});

			// Fixed wait before checking, independent of MaxResetTime.
			Thread.Sleep(TimeSpan.FromSeconds(5));

			foreach (var entity in m_entities)
			{
				// Stops at the first uninitialised entity; with no entities the flag stays false
				// and the test passes.
				if (!IsInitialized(entity))
				{
					m_failInitialize = true;
					break;
				}
			}
		}

		/// <summary>
		/// Passes when every reset device came back initialised.
		/// </summary>
		public override bool ValidateTest(Host host)
		{
			return !m_failInitialize;
		}
	}
}
