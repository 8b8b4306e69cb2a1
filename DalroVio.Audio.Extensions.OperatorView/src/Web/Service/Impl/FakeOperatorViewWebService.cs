/*
 * Implements IOperatorViewWebService with fixed data and console output instead of a live operator
 * view. The full status is always two hard-coded elements on an unlocked app. A single lookup
 * echoes the id back as a Mute element with state 0. No advanced group is ever returned, and every
 * SetStatus call reports success without changing anything.
 */
using System;
using System.Collections.Generic;

using DalroVio.Audio.Extensions.OperatorView.Web.Dto;
using DalroVio.Audio.Common.Groups;

namespace DalroVio.Audio.Extensions.OperatorView.Web.Service.Impl
{
    public class FakeOperatorViewWebService : IOperatorViewWebService
    {
        public OwStateDto GetOwStatus()
        {
            Console.WriteLine("GetOwStatus All");

            var dto = new OwStateDto();

            dto.IsWebAppLocked = false;

            // Both elements carry the same sample property set, and none of these values depend on
            // any input.
            var list = new List<OwElementDto>()
            {
                new OwElementDto() { ElementType = "Mute", Guid = Guid.Parse("AFEBEFC0-74D7-4D06-8392-A958C32A3A71"), StateValue = 1, Height = 50, Width = 50, X = 30, Y = 100, Properties = new Dictionary<string, object> { { "Prova", 3 }, { "Test", true } } },
                new OwElementDto() { ElementType = "Meter", Guid = Guid.Parse("91A8CEBD-25A1-4BE7-9571-8C08F77B466F"), StateValue = 12.5, Height = 150, Width = 50, X = 30, Y = 300, Properties = new Dictionary<string, object> { { "Prova", 3 }, { "Test", true } } },
            };

            dto.OwElementsDto = list;

            return dto;
        }

        public OwElementDto GetOwStatus(Guid guid)
        {
            Console.WriteLine("GetOwStatus for guid {0}", guid);

            return new OwElementDto() { ElementType = "Mute", Guid = guid, StateValue = 0 };
        }

        public IAdvancedGroup GetAdvancedGroup(Guid guid)
        {
            Console.WriteLine("GetAdvancedGroup for guid {0}", guid);

            return null;
        }

        public bool SetStatus(Guid guid, object value)
        {
            Console.WriteLine("SetStatus for {0} with value {1}", guid, value);

            return true;
        }
    }
}
