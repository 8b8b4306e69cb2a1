/*
 * Carries a list of string keys for requesting engine parameter values.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Protocols.Http4221.Messages.Verso.Requests;

public record GetEngineParamsRequest(IList<string> Params);
