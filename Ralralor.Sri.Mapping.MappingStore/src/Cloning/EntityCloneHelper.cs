using System;
using System.Collections.Generic;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Extension;
using Ralralor.Sri.Mapping.Api.Manager;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.Api.Utils;
using Ralralor.Sri.Utils.Helper;

namespace Ralralor.Sri.Mapping.MappingStore.Engine.Cloning
{
    using Ralralor.Sri.Mapping.Api.Builder;
    using Ralralor.Sri.Utils;

    /// <summary>
    /// The entity clone helper.
    /// </summary>
    public class EntityCloneHelper
    {
        /// <summary>
        /// The _entity peristence manager.
        /// </summary>
        private readonly IEntityPersistenceManager _entityPersistenceManager;

        /// <summary>
        /// The _store id.
        /// </summary>
        private readonly string _storeId;

        /// <summary>
        /// The _entity retriever manager.
        /// </summary>
        private readonly IEntityRetrieverManager _entityRetrieverManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityCloneHelper"/> class.
        /// </summary>
        /// <param name="entityRetrieverManager">
        /// The entity retriever Manager.
        /// </param>
        /// <param name="entityPersistenceManager">
        /// The entity peristence manager.
        /// </param>
        /// <param name="storeId">
        /// The store id.
        /// </param>
        public EntityCloneHelper(IEntityRetrieverManager entityRetrieverManager, IEntityPersistenceManager entityPersistenceManager, string storeId)
        {
            this._entityRetrieverManager = entityRetrieverManager;
            this._entityPersistenceManager = entityPersistenceManager;
            this._storeId = storeId;
        }

        /// <summary>
        /// The retrieve copy and save.
        /// </summary>
        /// <param name="parentEntity">
        /// The parent entity.
        /// </param>
        /// <param name="newParentId">
        /// The new parent id.
        /// </param>
        /// <param name="action">
        /// The action.
        /// </param>
        /// <typeparam name="TEntity">
        /// Type of entity
        /// </typeparam>
        public void RetrieveCopyAndSave<TEntity>(IEntity parentEntity, string newParentId, Action<TEntity, TEntity> action)
            where TEntity : class, IEntity
        {
            foreach (var sourceEntity in this.RetrieveEntities<TEntity>(parentEntity))
            {
                var target = this.CopyAndSave(sourceEntity, newParentId);
                if (action != null)
                {
                    action(sourceEntity, target);
                }
            }
        }

        /// <summary>
        /// The retrieve copy and save.
        /// </summary>
        /// <param name="parentEntity">
        /// The parent entity.
        /// </param>
        /// <param name="newParentId">
        /// The new parent id.
        /// </param>
        /// <param name="targetStoreId">
        /// The target store id.
        /// </param>
        /// <param name="action">
        /// The action.
        /// </param>
        /// <typeparam name="TEntity">
        /// Type of entity
        /// </typeparam>
        public void RetrieveCopyAndSave<TEntity>(IEntity parentEntity, string newParentId, string targetStoreId, Action<TEntity, TEntity> action)
            where TEntity : class, IEntity
        {
            foreach (var sourceEntity in this.RetrieveEntities<TEntity>(parentEntity))
            {
                var target = this.CopyAndSave(sourceEntity, newParentId, targetStoreId, x => x.CreateDeepCopy());
                if (action != null)
                {
                    action(sourceEntity, target);
                }
            }
        }

        /// <summary>
        /// The retrieve copy and save.
        /// </summary>
        /// <param name="parentEntity">
        /// The parent entity.
        /// </param>
        /// <param name="newParentId">
        /// The new parent id.
        /// </param>
        /// <param name="targetStoreId">
        /// The target store id.
        /// </param>
        /// <param name="cloneFunc">
        /// The clone func.
        /// </param>
        /// <param name="action">
        /// The action.
        /// </param>
        /// <typeparam name="TEntity">
        /// Type of entity
        /// </typeparam>
        public void RetrieveCopyAndSave<TEntity>(IEntity parentEntity, string newParentId, string targetStoreId, Func<TEntity, TEntity> cloneFunc, Action<TEntity, TEntity> action)
            where TEntity : class, IEntity
        {
            foreach (var sourceEntity in this.RetrieveEntities<TEntity>(parentEntity))
            {
                var target = this.CopyAndSave(sourceEntity, newParentId, targetStoreId, cloneFunc);
                if (action != null)
                {
                    action(sourceEntity, target);
                }
            }
        }

        /// <summary>
        /// Generic.
        /// </summary>
        /// <param name="parentEntity">
        /// The parent entity.
        /// </param>
        /// <typeparam name="TEntity">
        /// Type of entity
        /// </typeparam>
        /// <returns>
        /// The <see cref="IEnumerable"/>.
        /// </returns>
        public IEnumerable<TEntity> RetrieveEntities<TEntity>(IEntity parentEntity)
            where TEntity : class, IEntity
        {
            return this._entityRetrieverManager.GetEntities<TEntity>(parentEntity.StoreId, parentEntity.QueryForThisParentId(), Detail.Full);
        }

        /// <summary>
        /// Retrieves the transcoding child entities.
        /// </summary>
        /// <typeparam name="TEntity">The type of the t entity.</typeparam>
        /// <param name="parentEntity">The parent entity.</param>
        /// <returns>list of children</returns>
        public IEnumerable<TEntity> RetrieveTranscodingChildEntities<TEntity>(ComponentMappingEntity parentEntity)
             where TEntity : class, IEntity
        {
            if (!parentEntity.HasTranscoding())
            {
                return Enumerable.Empty<TEntity>();
            }

            return this._entityRetrieverManager.GetEntities<TEntity>(parentEntity.StoreId, parentEntity.TranscodingId.QueryForThisParentId(), Detail.Full);
        }

        /// <summary>
        /// The retrieve mapping set.
        /// </summary>
        /// <param name="parentUrn">
        /// The parent urn.
        /// </param>
        /// <returns>
        /// The <see cref="MappingSetEntity"/>.
        /// </returns>
        public MappingSetEntity RetrieveMappingSet(Uri parentUrn)
        {
            return this._entityRetrieverManager.GetEntities<MappingSetEntity>(this._storeId, parentUrn.ToString().QueryForThisParentId(), (Detail.Full)).FirstOrDefault();
        }

        /// <summary>
        /// The retrieve entities.
        /// </summary>
        /// <param name="entityId">
        /// The entity id.
        /// </param>
        /// <typeparam name="TEntity">
        /// Type of entity
        /// </typeparam>
        /// <returns>
        /// The <see cref="IEnumerable"/>.
        /// </returns>
        public IEnumerable<TEntity> RetrieveEntities<TEntity>(string entityId) where TEntity : class, IEntity
        {
            return this._entityRetrieverManager.GetEntities<TEntity>(this._storeId, entityId.QueryForThisEntityId(), (Detail.Full));
        }

        /// <summary>
        /// The any entities for parent.
        /// </summary>
        /// <param name="parentEntityId">
        /// The parent entity id.
        /// </param>
        /// <param name="storeId">
        /// The store id.
        /// </param>
        /// <typeparam name="TEntity">
        /// Type of entity
        /// </typeparam>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool AnyEntitiesForParent<TEntity>(string parentEntityId, string storeId) where TEntity : class, IEntity
        {
            return this._entityRetrieverManager.GetEntities<TEntity>(storeId, parentEntityId.QueryForThisParentId(), Detail.IdOnly).Any();
        }

        /// <summary>
        /// The get clone name.
        /// </summary>
        /// <param name="entity">
        /// The entity.
        /// </param>
        /// <param name="template">
        /// The template. The place holder {0} is filled in by the entity name
        /// </param>
        /// <typeparam name="TEntity">
        /// Type of entity
        /// </typeparam>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string GetCloneName<TEntity>(TEntity entity, string template = "Copy of {0} ")
            where TEntity : ISimpleNameableEntity
        {
            IEnumerable<TEntity> names;
            using (SingleRequestScope authorisationScope = new SingleRequestScope())
            {
                authorisationScope.TrySetAuthorizationState(true);
                names = this._entityRetrieverManager.GetEntities<TEntity>(entity.StoreId, EntityQuery.Empty, Detail.IdAndName);
            }

            // we need to store them in memory since we need to study them a lot.
            var namesHash = new HashSet<string>(names.Select(entity1 => entity1.Name).Where(s => !string.IsNullOrWhiteSpace(s)), StringComparer.OrdinalIgnoreCase);
            var copyNumber = 1;
            if (!namesHash.Contains(entity.Name))
            {
                return entity.Name;
            }

            var newName = GetNewName(entity, copyNumber, template);
            while (namesHash.Contains(newName))
            {
                copyNumber++;
                newName = GetNewName(entity, copyNumber, template);
            }

            return newName;
        }

        /// <summary>
        /// The copy and save.
        /// </summary>
        /// <param name="sourceEntity">
        /// The source entity.
        /// </param>
        /// <param name="parentId">
        /// The parent id.
        /// </param>
        /// <typeparam name="TEntity">
        /// Type of entity
        /// </typeparam>
        /// <returns>
        /// The <see cref="TEntity"/>.
        /// </returns>
        public TEntity CopyAndSave<TEntity>(TEntity sourceEntity, string parentId)
            where TEntity : IEntity
        {
            // make a clone so we don't affect the original
            var toAddEntity = sourceEntity.CreateDeepCopy();
            // save it
            return this.SaveEntity(toAddEntity, parentId);
        }

        /// <summary>
        /// The copy and save.
        /// </summary>
        /// <param name="sourceEntity">
        /// The source entity.
        /// </param>
        /// <param name="parentId">
        /// The parent id.
        /// </param>
        /// <param name="targetStoreId">
        /// The target store id.
        /// </param>
        /// <param name="cloneFunc">
        /// The clone function.
        /// </param>
        /// <typeparam name="TEntity">
        /// Type of entity
        /// </typeparam>
        /// <returns>
        /// The <see cref="TEntity"/>.
        /// </returns>
        public TEntity CopyAndSave<TEntity>(TEntity sourceEntity, string parentId, string targetStoreId, Func<TEntity, TEntity> cloneFunc)
            where TEntity : IEntity
        {
            // make a clone so we don't affect the original
            var toAddEntity = cloneFunc.Invoke(sourceEntity);
            // change store to product store
            toAddEntity.StoreId = targetStoreId;
            // save it
            return this.SaveEntity(toAddEntity, parentId);
        }

        /// <summary>
        /// The copy and save unique name.
        /// </summary>
        /// <param name="sourceEntity">
        /// The source entity.
        /// </param>
        /// <param name="parentId">
        /// The parent id.
        /// </param>
        /// <typeparam name="TEntity">
        /// Type of entity
        /// </typeparam>
        /// <returns>
        /// The <see cref="TEntity"/>.
        /// </returns>
        public TEntity CopyAndSaveUniqueName<TEntity>(TEntity sourceEntity, string parentId)
            where TEntity : ISimpleNameableEntity
        {
            // make a clone so we don't affect the original
            var toAddEntity = sourceEntity.CreateDeepCopy();
            // give it a unique name
            toAddEntity.Name = this.GetCloneName(toAddEntity);
            // save it
            return this.SaveEntity(toAddEntity, parentId);
        }

        /// <summary>
        /// The copy and save unique name.
        /// </summary>
        /// <param name="sourceEntity">
        /// The source entity.
        /// </param>
        /// <param name="parentId">
        /// The parent id.
        /// </param>
        /// <param name="targetStoreId">
        /// The target store id.
        /// </param>
        /// <typeparam name="TEntity">
        /// Type of entity
        /// </typeparam>
        /// <returns>
        /// The <see cref="TEntity"/>.
        /// </returns>
        public TEntity CopyAndSaveUniqueName<TEntity>(TEntity sourceEntity, string parentId, string targetStoreId) where TEntity : ISimpleNameableEntity
        {
            return this.CopyAndSaveUniqueName(sourceEntity, parentId, targetStoreId, x => x.CreateDeepCopy());
        }

        /// <summary>
        /// The copy and save unique name.
        /// </summary>
        /// <param name="sourceEntity">
        /// The source entity.
        /// </param>
        /// <param name="parentId">
        /// The parent id.
        /// </param>
        /// <param name="targetStoreId">
        /// The target store id.
        /// </param>
        /// <param name="cloneFunc">
        /// The clone func.
        /// </param>
        /// <typeparam name="TEntity">
        /// Type of entity
        /// </typeparam>
        /// <returns>
        /// The <see cref="TEntity"/>.
        /// </returns>
        public TEntity CopyAndSaveUniqueName<TEntity>(TEntity sourceEntity, string parentId, string targetStoreId, Func<TEntity, TEntity> cloneFunc)
            where TEntity : ISimpleNameableEntity
        {
            // make a clone so we don't affect the original
            var toAddEntity = cloneFunc.Invoke(sourceEntity);

            // change store to product store
            toAddEntity.StoreId = targetStoreId;
            // give it a unique name
            toAddEntity.Name = this.GetCloneName(toAddEntity);
            // save it
            return this.SaveEntity(toAddEntity, parentId);
        }

        /// <summary>
        /// The save entity.
        /// </summary>
        /// <param name="toAddEntity">
        /// The to add entity.
        /// </param>
        /// <param name="parentId">
        /// The parent id.
        /// </param>
        /// <typeparam name="TEntity">
        /// Type of entity
        /// </typeparam>
        /// <returns>
        /// The <see cref="TEntity"/>.
        /// </returns>
        public TEntity SaveEntity<TEntity>(TEntity toAddEntity, string parentId) where TEntity : IEntity
        {
            toAddEntity.ParentId = parentId;
            return this._entityPersistenceManager.Add(toAddEntity);
        }

        /// <summary>
        /// The save entity.
        /// </summary>
        /// <param name="toAddEntity">
        /// The to add entity.
        /// </param>
        /// <param name="parentId">
        /// The parent id.
        /// </param>
        /// <typeparam name="TEntity">
        /// Type of entity
        /// </typeparam>
        /// <returns>
        /// The <see cref="TEntity"/>.
        /// </returns>
        public IEnumerable<TEntity> SaveEntities<TEntity>(IList<TEntity> toAddEntity, string parentId) where TEntity : IEntity
        {
            for (int i = 0; i < toAddEntity.Count; i++)
            {
                TEntity entity = toAddEntity[i];

                entity.ParentId = parentId;
            }
            return this._entityPersistenceManager.AddEntities(toAddEntity);
        }

        /// <summary>
        /// The get new name.
        /// </summary>
        /// <param name="entity">
        /// The entity.
        /// </param>
        /// <param name="copyNumber">
        /// The copy number.
        /// </param>
        /// <param name="template">
        /// The template.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public static string GetNewName(ISimpleNameableEntity entity, int copyNumber, string template)
        {
            string suffix = string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0})", copyNumber);
            int remainingLength = 50 - suffix.Length;
            var prefix = string.Format(System.Globalization.CultureInfo.InvariantCulture, template, entity.Name);
            if (prefix.Length > remainingLength)
            {
                prefix = prefix.Substring(0, remainingLength);
            }

            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", prefix, suffix);
        }
    }
}
