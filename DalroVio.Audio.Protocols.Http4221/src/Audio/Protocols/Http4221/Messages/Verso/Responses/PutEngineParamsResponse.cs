/*
 * Reports two key-to-VersoValue maps, one named Changed and one named Skipped.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Protocols.Http4221.Messages.Verso.Responses;

public record PutEngineParamsResponse(Dictionary<string, VersoValue> Changed, Dictionary<string, VersoValue> Skipped );
