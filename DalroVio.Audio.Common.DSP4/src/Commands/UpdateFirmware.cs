using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Operations;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network;

namespace DalroVio.Audio.Common.DSP4.Commands;
/// <summary>
/// Splits a firmware image into block writes followed by one aldalia, and counts each successfully
/// finished inner command as one progress step.
/// </summary>
public class UpdateFirmware : AggregatedCommand, INotifyInnerCommandResult, INotifyInnerCommandSucceded, INotifyInnerCommandFailed
{
    public event EventHandler<Network.EventArguments.InnerCommandSuccededEventArgs>? InnerCommandSucceded;
    public event EventHandler<Network.EventArguments.InnerCommandFailedEventArgs>? InnerCommandFailed;

    private static Command[] GenerateCommands(byte[] firmwareStream)
    {
        var commands = new List<Command>() ;

        // Whole blocks only; any remainder is handled below. Example: 2500 bytes gives 2 full
        // blocks and 452 trailing bytes.
        var totalBlocks = firmwareStream.Length / BLOCK_SIZE ;


        for (var block = 0; block < totalBlocks; block++) 
        {
            commands.Add(new WriteFirmwareBlock(block * BLOCK_SIZE, firmwareStream.ToSubArray(block * BLOCK_SIZE, BLOCK_SIZE)));
        }

        // A trailing partial block is written from its own offset up to the end of the image. An
        // empty image yields no writes, only the aldalia.
        if (firmwareStream.Length % BLOCK_SIZE > 0)
        {
            commands.Add(new WriteFirmwareBlock(totalBlocks * BLOCK_SIZE, firmwareStream.ToSubArray(totalBlocks * BLOCK_SIZE))) ;
            totalBlocks++ ;
        }

        // The aldalia goes last, so the device is told to apply the image only after every block
        // has been written.
        commands.Add(new AldaliaFirmwareCommand());

        return commands.ToArray() ;
    }

    public UpdateFirmware(byte[] firmwareStream, string address)
        : base(GenerateCommands(firmwareStream))
    {
        FirmwareStream = firmwareStream;
        // TotalSteps counts only block writes, not the aldalia. Because CurrentStep also counts the
        // aldalia, it can end one past TotalSteps.
        TotalSteps = firmwareStream.Length / BLOCK_SIZE ;
        if (firmwareStream.Length % BLOCK_SIZE > 0)
            TotalSteps++ ;
        CurrentStep = 0;
        DestinationAddress = address;
    }

    protected override void OnInnerCommandSucceeded(Entities.Command command, Entities.Operation operation)
    {
        base.OnInnerCommandSucceeded(command, operation);

        CurrentStep++;
             
        if (command is AldaliaFirmwareCommand)
        {
           // A ReportAccept reply to the aldalia is marked as a successful result.
           if (operation is ReportAccept)
           {
                operation.Result.Result = true;
           }
        }
        
        // With no subscribers, nothing is raised.
        if (InnerCommandSucceded == null)
            return;

        var e = new Network.EventArguments.InnerCommandSuccededEventArgs(command, operation);

        InnerCommandSucceded(this, e);   
    }

    protected override void OnInnerCommandFailed(Command command)
    {
        base.OnInnerCommandFailed(command);

        if (InnerCommandFailed == null)
            return ;

        var e = new Network.EventArguments.InnerCommandFailedEventArgs(command);

        InnerCommandFailed(this, e);
    }

    

    public byte[] FirmwareStream { get; set; }
    public int CurrentStep { get; set; }
    public int TotalSteps { get; private set; }
    public string DestinationAddress { get; private set; }
    private const int BLOCK_SIZE = 1024;
    
    
}
