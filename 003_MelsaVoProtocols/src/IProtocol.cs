/*
 * Defines what a protocol implementation must provide: building request bytes from a command and
 * optional parameters, validating and parsing response frames, and raising an event with each
 * parsed result.
 */
using System;
using System.Collections.Generic;

namespace MelsaVo.Protocols;

public interface IProtocol
{
    string ProtocolName { get; }
    string ProtocolVersion { get; }

    event EventHandler<ProtocolParseResult> DataParsed;

    byte[] BuildRequest(string command, Dictionary<string, object> parameters = null);
    ProtocolParseResult ParseResponse(byte[] data);
    bool ValidateFrame(byte[] data);
    string[] GetSupportedCommands();
}
