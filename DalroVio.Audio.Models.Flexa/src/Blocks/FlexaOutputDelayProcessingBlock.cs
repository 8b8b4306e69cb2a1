/*
 * Describes the state of an output delay stage in the same way as the input stage. A static
 * registry of Delay and Enable details is consulted first, with the base delay stage behind it.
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
   /// Output delay stage. Only Delay and Enable are overridden here, and any other key is
   /// answered by the base delay stage.
   /// </summary>
   public class FlexaOutputDelayProcessingBlock :
      AlwaysEnabledDelayProcessingBlock
   {
      #region Protected Fields

      /// <summary>
      /// All instances share one registry, built once before the class is first used. Add would
      /// throw on a repeated key, so each key is added only once.
      /// </summary>
      protected static readonly Dictionary<Enum, IStateDetails> m_StateDetailsReg;

      #endregion Protected Fields

      #region Private Constructors

      static FlexaOutputDelayProcessingBlock()
      {
         m_StateDetailsReg = new Dictionary<Enum, IStateDetails>();

         // These Delay details differ from the input stage's only in the third argument, which is
         // 0.1 here instead of 2.0.
         m_StateDetailsReg.Add(
         StateDetailsEnum.Delay,
         new NumericalChangeableStateDetails(0.0, 0, 0.1, 0.00001, 0.005, UnitMeasure.Second)
         );

         // Enable details are fixed at true, as the stage can't be switched off.
         m_StateDetailsReg.Add(
               StateDetailsEnum.Enable,
               new BooleanStateDetails(true)
               );
      }

      #endregion Private Constructors

      #region Public Constructors

      public FlexaOutputDelayProcessingBlock(
   string blockId,
   IComponentContainer parent)
   : base(blockId, parent)
      {
      }

      public FlexaOutputDelayProcessingBlock(
         string blockId,
         IEnumerable<IComponent> components,
         IComponentContainer parent)
         : base(blockId, components, parent)
      {
      }
      #endregion Public Constructors

      #region Protected Methods

      /// <summary>
      /// A registered key whose details aren't IStateDetails&lt;T&gt; gets null from the as-cast.
      /// The base is asked only when the key is missing from the registry.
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
