/*
 * Carries string keys mapped to VersoValue entries for an engine parameter write.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Protocols.Http4221.Messages.Verso.Requests;

public record PutEngineParamsRequest(Dictionary<string, VersoValue> Params);
