/*
 * Describes the state of an input delay stage. A static registry, built once in the static
 * constructor, holds the Delay and Enable details. GetStateDetailsInternal answers from that
 * registry first and hands any other key to the base delay stage.
 */
using System;
using System.Collections.Generic;

using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
   /// <summary>
   /// Input delay stage. Its own registry supplies the Delay and Enable details, and every other
   /// key falls through to the base delay stage.
   /// </summary>
   public class FlexaInputDelayProcessingBlock :
      AlwaysEnabledDelayProcessingBlock
   {
      #region Protected Fields

      /// <summary>
      /// Every instance shares this registry. The static constructor fills it once, and after that
      /// it is only read.
      /// </summary>
      protected static readonly Dictionary<Enum, IStateDetails> m_StateDetailsReg;

      #endregion Protected Fields

      #region Private Constructors

      static FlexaInputDelayProcessingBlock()
      {
         m_StateDetailsReg = new Dictionary<Enum, IStateDetails>();

         // Delay is the delay in seconds, held to 0 to 2 s for this stage.
         m_StateDetailsReg.Add(
         StateDetailsEnum.Delay,
         new NumericalChangeableStateDetails(0.0, 0, 2.0, 0.00001, 0.005, UnitMeasure.Second)
         );

         m_StateDetailsReg.Add(
               StateDetailsEnum.Enable,
               new BooleanStateDetails(true)
               );
      }

      #endregion Private Constructors

      #region Public Constructors

      public FlexaInputDelayProcessingBlock(
   string blockId,
   IComponentContainer parent)
   : base(blockId, parent)
      {
      }

      public FlexaInputDelayProcessingBlock(
         string blockId,
         IEnumerable<IComponent> components,
         IComponentContainer parent)
         : base(blockId, components, parent)
      {
      }
      #endregion Public Constructors

      #region Protected Methods

      /// <summary>
      /// Looks up objectId in the registry. A hit is cast with as, so if the stored details don't
      /// implement IStateDetails&lt;T&gt;, the result is null and the base is not asked.
      /// </summary>
      protected override IStateDetails<T> GetStateDetailsInternal<T>(
        Enum objectId)
      {
         var ret = default(IStateDetails<T>);

         if (m_StateDetailsReg.ContainsKey(objectId))
         {
            ret = m_StateDetailsReg[objectId] as IStateDetails<T>;
         }
         else
         {
            // Enum keys match only when both type and value agree, so a value from another enum
            // type with the same number falls through to here.
            ret = base.GetStateDetailsInternal<T>(objectId);
         }
         return ret;
      }

      #endregion Protected Methods
   }
}
