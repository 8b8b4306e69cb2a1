using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DalroVio.Entities
{
    /// <summary>
    /// Generates entities from models in two steps: a generation is started (the entity exists but is
    /// pending) and then completed (the entity joins the system) or aborted.
    /// </summary>
    public interface IEntityGenerator
    {
        event EventHandler<EntityGenerationStartedEventArgs> GenerationStarted;
        event EventHandler<EntityGenerationAbortedEventArgs> GenerationAborted;
        event EventHandler<EntityGenerationCompletedEventArgs> GenerationCompleted;

        bool TryGetEntry(Guid guid, [MaybeNullWhen(false)] out EntityGenerationEntry entry);

        bool TryGetEntryOrStartGeneration(Guid guid, string modelId, [MaybeNullWhen(false)] out EntityGenerationEntry entry, out bool wasGenerated);

        bool TryStartGeneration(string modelId, Guid? guid, bool allowConflict, [MaybeNullWhen(false)] out EntityGenerationEntry entry, out bool isConflicting, Func<IEntity, bool> beforeAdd = null);

        bool TryStartGeneration(string modelId, Guid? guid, bool allowConflict, [MaybeNullWhen(false)] out EntityGenerationEntry entry, out bool isConflicting, List<Guid?> subIds = null, Func<IEntity, bool> beforeAdd = null);

        bool TryAbortGeneration(Guid guid);

        bool TryCompleteGeneration(Guid guid);

        bool TryGetAliases(Guid guid, [MaybeNullWhen(false)] out Guid[] guids);

        bool TryAddAlias(Guid guid, Guid relatedGuid);
    }
}
