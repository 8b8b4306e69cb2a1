/*
 * Deserialization shape for engine parameters, mapping each parameter name to a typed VersoValue.
 */
using DalroVio.Audio.Protocols.EasyProtocol;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace DalroVio.Audio.Protocols.Http4221.Messages.Verso.Responses;

public record GetEngineParamsResponse(Dictionary<string,VersoValue> Params)
{

}
