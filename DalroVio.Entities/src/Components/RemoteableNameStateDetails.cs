/*
 * State details for an entity's display name. The default and every coerced value come from
 * CoerceName, which keeps a non-blank name and otherwise builds one from the entity's model and
 * serial. Disposal releases the coercer's reference to the entity.
 */
using System;
using DalroVio.Entities.Components.Base;
using DalroVio.Generic;

namespace DalroVio.Entities.Components
{
	public class RemoteableNameStateDetails : StateDetails<string>, IDisposable
	{
		public class RemoteableNameCoercer : ValueCoercer<string>, IDisposable
		{
			private RemoteableEntity m_entity;

			public RemoteableNameCoercer(RemoteableEntity entity)
			{
				m_entity = entity;
			}

			public override string Coerce(string value, object parameter)
			{
				return CoerceName(m_entity, value);
			}

			/// <summary>
			/// After disposal the entity is null, so blank names then coerce to an empty string.
			/// </summary>
			public void Dispose()
			{
				m_entity = null;
			}
		}

		public RemoteableNameStateDetails(RemoteableEntity entity)
			: base(CoerceName(entity, ""), new RemoteableNameCoercer(entity))
		{
		}

        /// <summary>
        /// A non-blank name is kept, minus every occurrence of the literal token and any
        /// surrounding whitespace. A blank name falls back to the model ShortName plus "|" plus the
        /// serial, or to the model Name when there is no serial; for example, short name "A1" and
        /// serial "77" give "A1|77".
        /// </summary>
        public static string CoerceName(RemoteableEntity entity, string name)
        {
            if (!string.IsNullOrWhiteSpace(name))
                return name.Replace("DIGAM", string.Empty).Trim();

            if (entity == null) return string.Empty;

            string result = string.IsNullOrEmpty(entity.Serial)
                                ? entity.Model.Name
							 : entity.Model.ShortName + "|" + entity.Serial;


            return result.Replace("DIGAM", string.Empty).Trim();
        }


        public void Dispose()
		{
			// Only the coercer created here holds the entity, so disposing it releases that
			// reference.
			var unsafeCoercer = Coercer as IDisposable;
			if (unsafeCoercer != null)
				unsafeCoercer.Dispose();
		}
	}
}
