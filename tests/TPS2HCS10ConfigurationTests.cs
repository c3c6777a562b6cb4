using auto_hss_configurator_230216;
using Xunit;

/// <summary>
/// One test per job of the library, each going through the code as a caller joins it.
/// </summary>
public unsafe class TPS2HCS10ConfigurationTests
{
    /// <summary>
    /// Device state reaches the configuration through a receive transaction's finished callback.
    /// </summary>
    [Fact]
    public void deviceStateIsCapturedThroughTheFinishedCallback()
    {
        var config = new TPS2HCS10Configuration();
        HSSDeviceReceiveFinished finished = recTrans => config.updateDevConfigFromBuffer(recTrans.recData);
        byte[] buffer = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A,
                          0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10, 0x11, 0x12, 0x80 };
        fixed (byte* recData = buffer)
        {
            finished(new sHSSReceiveTransaction { receiveSize = 19, recData = recData });
        }

        Assert.Equal(0x0102, config.getCRCConfig());
        Assert.Equal(0x0304, config.getLowPowerMode());
        Assert.Equal(0x0506, config.getDeviceFaultMask());
        Assert.Equal(0x0708, config.getABISTResult());
        Assert.Equal(0x090A, config.getSwitchState());
        Assert.Equal(0x0B0C, config.getDevSAFConfig());
        Assert.Equal(0x0D0E, config.getDevConfig());
        Assert.Equal(0x0F10, config.getADCConfig());
        Assert.Equal(0x1112, config.getSleepReg());
        Assert.True(config.isLHIForced());

        buffer[18] = 0;
        fixed (byte* recData = buffer)
        {
            finished(new sHSSReceiveTransaction { receiveSize = 19, recData = recData });
        }
        Assert.False(config.isLHIForced());
    }

    /// <summary>
    /// Each channel's buffer fills only that channel; other channel numbers change nothing.
    /// </summary>
    [Fact]
    public void channelConfigurationIsCapturedPerChannel()
    {
        var config = new TPS2HCS10Configuration();
        byte[] ch0 = { 0x10, 0x01, 0x20, 0x02, 0x30, 0x03, 0x40, 0x04 };
        byte[] ch1 = { 0x50, 0x05, 0x60, 0x06, 0x70, 0x07, 0x80, 0x08 };
        byte[] other = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
        fixed (byte* p0 = ch0, p1 = ch1, p2 = other)
        {
            config.updateChConfigFromBuffer(p0, 0);
            config.updateChConfigFromBuffer(p1, 1);
            config.updateChConfigFromBuffer(p2, 2);
        }

        Assert.Equal(0x1001, config.getPWMConfig(0));
        Assert.Equal(0x2002, config.getILIMConfig(0));
        Assert.Equal(0x3003, config.getChanDiagConfig(0));
        Assert.Equal(0x4004, config.getI2TConfig(0));
        Assert.Equal(0x5005, config.getPWMConfig(1));
        Assert.Equal(0x6006, config.getILIMConfig(1));
        Assert.Equal(0x7007, config.getChanDiagConfig(1));
        Assert.Equal(0x8008, config.getI2TConfig(1));
    }

    /// <summary>
    /// The fault buffer gives the device fault, both channel faults and the fault pin.
    /// </summary>
    [Fact]
    public void faultStatusIsCaptured()
    {
        var config = new TPS2HCS10Configuration();
        byte[] buffer = { 0xA1, 0xB2, 0xC3, 0xD4, 0xE5, 0xF6, 0x80 };
        fixed (byte* p = buffer)
        {
            config.setFaultStatus(p);
        }

        Assert.Equal(0xA1B2, config.getDevFault());
        Assert.Equal(0xC3D4, config.getChanFault(0));
        Assert.Equal(0xE5F6, config.getChanFault(1));
        Assert.True(config.isFaultTriggered());

        buffer[6] = 0;
        fixed (byte* p = buffer)
        {
            config.setFaultStatus(p);
        }
        Assert.False(config.isFaultTriggered());
    }

    /// <summary>
    /// A configuration to send holds the device registers, LHI forced and the firmware version, and
    /// the per-channel setters write channel 0 or 1 and ignore any other number.
    /// </summary>
    [Fact]
    public void configurationToSendIsHeld()
    {
        var config = new TPS2HCS10Configuration();
        config.setCRCConfig(0x0101);
        config.setLowPowerMode(0x0202);
        config.setSleepRegister(0x0303);
        config.setDeviceFaultMask(0x0404);
        config.setSwitchState(0x0505);
        config.setDevSAFConfig(0x0606);
        config.setDevConfig(0x0707);
        config.setADCConfig(0x0808);
        config.setABISTResult(0x0909);
        config.setDevFault(0x0A0A);
        config.setLHIForced(true);
        config.setFWVersion(0x0B0B);
        for (byte chan = 0; chan < 3; chan++)
        {
            ushort value = (ushort)(0x1000 * (chan + 1));
            config.setPWMConfig((ushort)(value + 1), chan);
            config.setILIMConfig((ushort)(value + 2), chan);
            config.setChanDiagConfig((ushort)(value + 3), chan);
            config.setI2TConfig((ushort)(value + 4), chan);
            config.setChanFault((ushort)(value + 5), chan);
        }

        Assert.Equal(0x0101, config.getCRCConfig());
        Assert.Equal(0x0202, config.getLowPowerMode());
        Assert.Equal(0x0303, config.getSleepReg());
        Assert.Equal(0x0404, config.getDeviceFaultMask());
        Assert.Equal(0x0505, config.getSwitchState());
        Assert.Equal(0x0606, config.getDevSAFConfig());
        Assert.Equal(0x0707, config.getDevConfig());
        Assert.Equal(0x0808, config.getADCConfig());
        Assert.Equal(0x0909, config.getABISTResult());
        Assert.Equal(0x0A0A, config.getDevFault());
        Assert.True(config.isLHIForced());
        Assert.Equal(0x0B0B, config.getFWVersion());
        Assert.Equal(0x1001, config.getPWMConfig(0));
        Assert.Equal(0x1002, config.getILIMConfig(0));
        Assert.Equal(0x1003, config.getChanDiagConfig(0));
        Assert.Equal(0x1004, config.getI2TConfig(0));
        Assert.Equal(0x1005, config.getChanFault(0));
        Assert.Equal(0x2001, config.getPWMConfig(1));
        Assert.Equal(0x2002, config.getILIMConfig(1));
        Assert.Equal(0x2003, config.getChanDiagConfig(1));
        Assert.Equal(0x2004, config.getI2TConfig(1));
        Assert.Equal(0x2005, config.getChanFault(1));
    }
}
