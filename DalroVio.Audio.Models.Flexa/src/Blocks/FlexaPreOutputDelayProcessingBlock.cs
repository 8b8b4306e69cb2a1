/*
 * Describes the state of a pre-output delay stage. Its Delay and Enable details sit in a static
 * registry filled once. GetStateDetailsInternal consults that registry first and defers to the
 * base delay stage for other keys.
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
   /// Pre-output delay stage. Delay and Enable come from this registry, and anything else comes
   /// from the base delay stage.
   /// </summary>
   public class FlexaPreOutputDelayProcessingBlock :
      AlwaysEnabledDelayProcessingBlock
   {
      #region Protected Fields

      /// <summary>
      /// The field is static, so every pre-output block shares the same detail objects. It is
      /// separate from the same-named registries in the input and output stages.
      /// </summary>
      protected static readonly Dictionary<Enum, IStateDetails> m_StateDetailsReg;

      #endregion Protected Fields

      #region Private Constructors

      static FlexaPreOutputDelayProcessingBlock()
      {
         m_StateDetailsReg = new Dictionary<Enum, IStateDetails>();

         // The arguments match the input stage's Delay details, except that the third one is
         // written as 2 rather than 2.0.
         m_StateDetailsReg.Add(
         StateDetailsEnum.Delay,
         new NumericalChangeableStateDetails(0.0, 0, 2, 0.00001, 0.005, UnitMeasure.Second)
         );

         // Details keep Enable at true, in line with the always-enabled base.
         m_StateDetailsReg.Add(
               StateDetailsEnum.Enable,
               new BooleanStateDetails(true)
               );
      }

      #endregion Private Constructors

      #region Public Constructors

      public FlexaPreOutputDelayProcessingBlock(
   string blockId,
   IComponentContainer parent)
   : base(blockId, parent)
      {
      }

      public FlexaPreOutputDelayProcessingBlock(
         string blockId,
         IEnumerable<IComponent> components,
         IComponentContainer parent)
         : base(blockId, components, parent)
      {
      }
      #endregion Public Constructors

      #region Protected Methods

      /// <summary>
      /// Both branches assign ret, so its default null survives only when a registered entry fails
      /// the as-cast to IStateDetails&lt;T&gt;, or when the base itself returns null.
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
            ret = base.GetStateDetailsInternal<T>(objectId);
         }
         return ret;
      }

      #endregion Protected Methods
   }
}
