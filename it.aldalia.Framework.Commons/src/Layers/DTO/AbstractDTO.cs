/*
 * Base for DTOs that wrap another IEntityDTO of type DTOs and expose its Id and Modified flag.
 * Modified is forwarded straight to the wrapped entity. The Id is found by reflection on the
 * wrapped entity's interfaces, read or written as object, and cast to TId for the typed Id.
 * GetHashCode reads that Id, so all of these members require a wrapped entity to be set first.
 */
using System;
using System.Xml.Serialization;
using System.Reflection;

namespace it.aldalia.Framework.Commons.Layers.DTO
{
    [Serializable]
    public abstract class AbstractDTO<DTOs, TId> :
        AbstractEntityWrapper<DTOs>,
        IEntityDTO<DTOs, TId>
        where DTOs : class,IEntityDTO
    {

        #region IEntityDTO Members

        TId IEntityDTO<TId>.Id
        {
            get
            {
                // The cast throws InvalidCastException when the Id property's runtime value is not
                // a TId.
                return (TId)((IEntityDTO)this).IdAsObject;
            }
            set
            {
                ((IEntityDTO)this).IdAsObject = value;
            }
        }

        bool IEntityDTO.Modified
        {
            get
            {
                DTOs entity = ((IEntityWrapper<DTOs>)this).WrappedEntity;
                return entity.Modified;
            }
            set
            {
                DTOs entity = ((IEntityWrapper<DTOs>)this).WrappedEntity;
                entity.Modified = value;
            }
        }

        object IEntityDTO.IdAsObject
        {
            get
            {
                try
                {
                    DTOs wrappedEntity = ((IEntityWrapper<DTOs>)this).WrappedEntity;

                    PropertyInfo IdPropertyInfo = null;

                    Type[] interfaceTypes = wrappedEntity.GetType().GetInterfaces();
                    // Takes the Id property declared directly on the first interface, in
                    // GetInterfaces order, that has one; properties declared only on the class are
                    // not consulted.
                    foreach (Type interfaceType in interfaceTypes)
                    {
                        IdPropertyInfo = interfaceType.GetProperty("Id", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
                        if (IdPropertyInfo != null)
                            break;

                    
                    }
                    return IdPropertyInfo.GetValue(wrappedEntity, null);
                }
                catch
                {
                    // Every failure, including a missing wrapped entity or no interface declaring
                    // Id, surfaces as this one generic exception.
                    throw new Exception("Property (Id) not found");
                }
            }
            set
            {
                try
                {
                    DTOs wrappedEntity = ((IEntityWrapper<DTOs>)this).WrappedEntity;

                    PropertyInfo IdPropertyInfo = null;

                    Type[] interfaceTypes = wrappedEntity.GetType().GetInterfaces();
                    foreach (Type interfaceType in interfaceTypes)
                    {
                        IdPropertyInfo = interfaceType.GetProperty("Id", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
                        if (IdPropertyInfo != null)
                            break;


                    }
                    IdPropertyInfo.SetValue(wrappedEntity, value, null);

                    
                }
                catch
                {
                    throw new Exception("Property (Id) not found");
                }
            }
        }

        #endregion


        #region Overrides
        public override int GetHashCode()
        {
            TId id = ((IEntityDTO<TId>)this).Id;
            // Default-valued ids fall back to the base hash: with TId int, Id 7 hashes as
            // 7.GetHashCode(), while Id 0 uses the object's base hash.
            return id != null && !id.Equals(default(TId)) ? id.GetHashCode() : base.GetHashCode();
            
        }
        #endregion



        /// <summary>
        /// Metodo chiamato internamente quando viene modificato il WrappedObject
        /// </summary>
        protected override void OnWrappedEntityChanged()
        {
            
        }

        
    }
}
