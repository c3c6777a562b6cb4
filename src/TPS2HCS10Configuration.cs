using System.Runtime.InteropServices;

/// <summary>
/// Class to hold the configuration for the TPS2HCS10 device. Used to provide the configuration to the TPS2HCS10 and capturing the state of the device.
/// </summary>
class TPS2HCS10Configuration
{
    /// <summary>
    /// All registers are kept as raw 16-bit values with no field decoding, so callers work on the
    /// bits directly.
    /// </summary>
    private ushort crcConfig;
    private ushort lowPowerMode;
    private ushort sleepReg;
    private ushort faultMask;
    private ushort swState;
    private ushort devSAFConfig;
    private ushort devConfig;
    private ushort adcConfig;
    private ushort abistResult;
    private bool lhiForceStatus;

    private ushort pwmRegCh1;
    private ushort pwmRegCh2;
    private ushort iLimConfgCh1;
    private ushort iLimConfgCh2;
    private ushort diagConfCh1;
    private ushort diagConfCh2;
    private ushort i2tConfCh1;
    private ushort i2tConfCh2;

    /// <summary>
    /// Fault words are overwritten in full by setFaultStatus and the individual setters. Nothing
    /// here clears or merges bits.
    /// </summary>
    private ushort devFault;
    private ushort ch1Fault;
    private ushort ch2Fault;
    private bool faultPinTriggered;
    private ushort fwVersion;

    /// <summary>
    /// Initializes a new instance of the <see cref="TPS2HCS10Configuration"/> class with default register values.
    /// </summary>
    public TPS2HCS10Configuration()
    {

    }

    /// <summary>
    /// Update the configuration for a particular channel based on the buffer received from the device.
    /// </summary>
    /// <param name="buffer">Pointer to the buffer received from the API.</param>
    /// <param name="chanNum">Number of the channe being updated.</param>
    public unsafe void updateChConfigFromBuffer(byte* buffer, byte chanNum)
    {
        // Only 0 and 1 are handled. Any other channel number leaves every field unchanged without
        // reporting it, while the matching getters treat every value other than 0 as channel 2.
        if (chanNum == 0)
        {
            // Each pair of bytes is joined high byte first (big-endian), so bytes 0x12, 0x34
            // become 0x1234. The caller must supply at least 8 readable bytes, because the pointer
            // carries no length and nothing here checks bounds.
            pwmRegCh1 = (ushort)(*(buffer + 0) << 8 | *(buffer + 1));
            iLimConfgCh1 = (ushort)(*(buffer + 2) << 8 | *(buffer + 3));
            diagConfCh1 = (ushort)(*(buffer + 4) << 8 | *(buffer + 5));
            i2tConfCh1 = (ushort)(*(buffer + 6) << 8 | *(buffer + 7));
        }
        else if (chanNum == 1)
        {
            pwmRegCh2 = (ushort)(*(buffer + 0) << 8 | *(buffer + 1));
            iLimConfgCh2 = (ushort)(*(buffer + 2) << 8 | *(buffer + 3));
            diagConfCh2 = (ushort)(*(buffer + 4) << 8 | *(buffer + 5));
            i2tConfCh2 = (ushort)(*(buffer + 6) << 8 | *(buffer + 7));
        }
    }

    /// <summary>
    /// Update the configuration for the device based on the buffer received from the device.
    /// </summary>
    /// <param name="buffer">Pointer to the buffer received from the API.</param>
    public unsafe void updateDevConfigFromBuffer(byte* buffer)
    {
        // The device buffer has a fixed layout of nine big-endian 16-bit registers in bytes 0 to
        // 17 and a flag byte at 18, so the caller must supply at least 19 bytes. The field order
        // here follows the buffer offsets, not the order the fields are declared, so moving a line
        // shifts which register lands in which field.
        crcConfig = (ushort)(*(buffer + 0) << 8 | *(buffer + 1));
        lowPowerMode = (ushort)(*(buffer + 2) << 8 | *(buffer + 3));
        faultMask = (ushort)(*(buffer + 4) << 8 | *(buffer + 5));
        abistResult = (ushort)(*(buffer + 6) << 8 | *(buffer + 7));
        swState = (ushort)(*(buffer + 8) << 8 | *(buffer + 9));
        devSAFConfig = (ushort)(*(buffer + 10) << 8 | *(buffer + 11));
        devConfig = (ushort)(*(buffer + 12) << 8 | *(buffer + 13));
        adcConfig = (ushort)(*(buffer + 14) << 8 | *(buffer + 15));
        sleepReg = (ushort)(*(buffer + 16) << 8 | *(buffer + 17));
        // Any nonzero byte counts as forced, not just 1.
        if (*(buffer + 18) == 0)
        {
            lhiForceStatus = false;
        }
        else
        {
            lhiForceStatus = true;
        }
    }

    /// <summary>
    /// Set the fault status for the device.
    /// </summary>
    /// <param name="buffer">Pointer to the buffer received from the API.</param>
    public unsafe void setFaultStatus(byte* buffer)
    {
        // The fault buffer holds three big-endian words in bytes 0 to 5 and the pin flag at byte
        // 6, so it must have at least 7 readable bytes. Channel faults are set here by position:
        // bytes 2 and 3 always go to channel 1 and bytes 4 and 5 to channel 2.
        devFault = (ushort)(*(buffer + 0) << 8 | *(buffer + 1));
        ch1Fault = (ushort)(*(buffer + 2) << 8 | *(buffer + 3));
        ch2Fault = (ushort)(*(buffer + 4) << 8 | *(buffer + 5));
        // Any nonzero byte counts as triggered, so for example 0x80 reads as triggered.
        faultPinTriggered = *(buffer + 6) != 0;
    }

    /// <summary>
    /// Get the CRC configuration.
    /// </summary>
    /// <returns>The crc configuration.</returns>
    public ushort getCRCConfig()
    {
        return crcConfig;
    }

    /// <summary>
    /// Get the low power mode configuration.
    /// </summary>
    /// <returns>The low power mode configuration.</returns>
    public ushort getLowPowerMode()
    {
        return lowPowerMode;
    }

    /// <summary>
    /// Get the sleep register configuration.
    /// </summary>
    /// <returns>The sleep register configuration.</returns>
    public ushort getSleepReg()
    {
        return sleepReg;
    }

    /// <summary>
    /// Get the device fault mask.
    /// </summary>
    /// <returns>The device fault mask.</returns>
    public ushort getDeviceFaultMask()
    {
        return faultMask;
    }

    /// <summary>
    /// Get the switch state configuration.
    /// </summary>
    /// <returns>The switch state configuration.</returns>
    public ushort getSwitchState()
    {
        return swState;
    }

    /// <summary>
    /// Get the device SAF configuration.
    /// </summary>
    /// <returns>The device SAF configuration.</returns>
    public ushort getDevSAFConfig()
    {
        return devSAFConfig;
    }

    /// <summary>
    /// Get the device configuration.
    /// </summary>
    /// <returns>The device configuration.</returns>
    public ushort getDevConfig()
    {
        return devConfig;
    }

    /// <summary>
    /// Get the ADC configuration.
    /// </summary>
    /// <returns>The ADC configuration.</returns>
    public ushort getADCConfig()
    {
        return adcConfig;
    }

    /// <summary>
    /// Get the ABIST result configuration.
    /// </summary>
    /// <returns>The ABIST result configuration.</returns>
    public ushort getABISTResult()
    {
        return abistResult;
    }

    /// <summary>
    /// Get the PWM configuration.
    /// </summary>
    /// <param name="chanNum">The channel getting the info for.</param>
    /// <returns>The PWM configuration for the specified channel.</returns>
    public ushort getPWMConfig(byte chanNum)
    {
        // Every value other than 0 selects channel 2, including numbers that the setters ignore. A
        // read with channel 5 therefore returns channel 2's value even though a write with channel
        // 5 had no effect.
        return chanNum == 0 ? pwmRegCh1 : pwmRegCh2;
    }

    /// <summary>
    /// Get the ILIM configuration.
    /// </summary>
    /// <param name="chanNum">The channel getting the info for.</param>
    /// <returns>The ILIM configuration for the specified channel.</returns>
    public ushort getILIMConfig(byte chanNum)
    {
        // As with the PWM getter, any nonzero channel number reads channel 2.
        return chanNum == 0 ? iLimConfgCh1 : iLimConfgCh2;
    }

    /// <summary>
    /// Get the channel diagnostic configuration.
    /// </summary>
    /// <param name="chanNum">The channel getting the info for.</param>
    /// <returns>The diagnostic configuration for the specified channel.</returns>
    public ushort getChanDiagConfig(byte chanNum)
    {
        // As with the PWM getter, any nonzero channel number reads channel 2.
        return chanNum == 0 ? diagConfCh1 : diagConfCh2;
    }

    /// <summary>
    /// Get the I2T configuration.
    /// </summary>
    /// <param name="chanNum">The channel getting the info for.</param>
    /// <returns>The I2T configuration for the specified channel.</returns>
    public ushort getI2TConfig(byte chanNum)
    {
        // As with the PWM getter, any nonzero channel number reads channel 2.
        return chanNum == 0 ? i2tConfCh1 : i2tConfCh2;
    }

    /// <summary>
    /// Get the firmware version.
    /// </summary>
    /// <returns>The firmware version.</returns>
    public ushort getFWVersion()
    {
        // None of the buffer decoders fill this field, so it holds 0 until setFWVersion is called.
        return fwVersion;
    }

    /// <summary>
    /// Check if the FN_TM pin has been triggered for device level fault.
    /// </summary>
    /// <returns>True if FN_TM pin has been triggered, false otherwise.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool isFaultTriggered()
    {
        return faultPinTriggered;
    }

    /// <summary>
    /// Check if the LHI mode has been forced.
    /// </summary>
    /// <returns>True if LHI mode has been forced, false otherwise.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool isLHIForced()
    {
        // This value is either decoded from byte 18 of the device buffer or set directly through
        // setLHIForced, whichever happened last.
        return lhiForceStatus;
    }

    /// <summary>
    /// Set the LHI mode to forced or not.
    /// </summary>
    /// <param name="lhiForce">True if LHI mode should be forced, false otherwise.</param>
    public void setLHIForced([MarshalAs(UnmanagedType.U1)] bool lhiForce)
    {
        lhiForceStatus = lhiForce;
    }

    /// <summary>
    /// Set the CRC configuration.
    /// </summary>
    /// <param name="config">The CRC configuration to set.</param>
    public void setCRCConfig(ushort config)
    {
        crcConfig = config;
    }

    /// <summary>
    /// Set the low power mode configuration.
    /// </summary>
    /// <param name="config">The low power mode configuration to set.</param>
    public void setLowPowerMode(ushort config)
    {
        lowPowerMode = config;
    }

    /// <summary>
    /// Set the sleep register configuration.
    /// </summary>
    /// <param name="config">The sleep register configuration to set.</param>
    public void setSleepRegister(ushort config)
    {
        sleepReg = config;
    }

    /// <summary>
    /// Set the device fault mask.
    /// </summary>
    /// <param name="config">The device fault mask to set.</param>
    public void setDeviceFaultMask(ushort config)
    {
        faultMask = config;
    }

    /// <summary>
    /// Set the switch state configuration.
    /// </summary>
    /// <param name="config">The switch state configuration to set.</param>
    public void setSwitchState(ushort config)
    {
        swState = config;
    }

    /// <summary>
    /// Set the device SAF configuration.
    /// </summary>
    /// <param name="config">The device SAF configuration to set.</param>
    public void setDevSAFConfig(ushort config)
    {
        devSAFConfig = config;
    }

    /// <summary>
    /// Set the device configuration.
    /// </summary>
    /// <param name="config">The device configuration to set.</param>
    public void setDevConfig(ushort config)
    {
        devConfig = config;
    }

    /// <summary>
    /// Set the ADC configuration.
    /// </summary>
    /// <param name="config">The ADC configuration to set.</param>
    public void setADCConfig(ushort config)
    {
        adcConfig = config;
    }

    /// <summary>
    /// Set the fault status for a channel.
    /// </summary>
    /// <param name="config">The status to set for the fault.</param>
    /// <param name="chanNum">The channel to set the fault status for.</param>
    public void setChanFault(ushort config, byte chanNum)
    {
        // Channel numbers other than 0 and 1 are ignored. The getter, however, maps them to
        // channel 2.
        if (chanNum == 0)
        {
            ch1Fault = config;
        }
        else if (chanNum == 1)
        {
            ch2Fault = config;
        }
    }

    /// <summary>
    /// Get the fault status for a channel.
    /// </summary>
    /// <param name="chanNum">The channel getting the fault info for.</param>
    /// <returns>The fault status for the channel.</returns>
    public ushort getChanFault(byte chanNum)
    {
        return chanNum == 0 ? ch1Fault : ch2Fault;
    }

    /// <summary>
    /// Get the device fault status.
    /// </summary>
    /// <returns>The device fault status.</returns>
    public ushort getDevFault()
    {
        return devFault;
    }

    /// <summary>
    /// Set the ABIST result configuration.
    /// </summary>
    /// <param name="config">The ABIST result configuration to set.</param>
    public void setABISTResult(ushort config)
    {
        abistResult = config;
    }

    /// <summary>
    /// Set the PWM configuration.
    /// </summary>
    /// <param name="config">The PWM configuration to set.</param>
    /// <param name="chanNum">The channel to set the PWM configuration for.</param>
    public void setPWMConfig(ushort config, byte chanNum)
    {
        // Channel numbers other than 0 and 1 are ignored, so a bad index changes neither channel.
        if (chanNum == 0)
        {
            pwmRegCh1 = config;
        }
        else if (chanNum == 1)
        {
            pwmRegCh2 = config;
        }
    }

    /// <summary>
    /// Set the ILIM configuration.
    /// </summary>
    /// <param name="config">The ILIM configuration to set.</param>
    /// <param name="chanNum">The channel to set the ILIM configuration for.</param>
    public void setILIMConfig(ushort config, byte chanNum)
    {
        // Channel numbers other than 0 and 1 are ignored, so a bad index changes neither channel.
        if (chanNum == 0)
        {
            iLimConfgCh1 = config;
        }
        else if (chanNum == 1)
        {
            iLimConfgCh2 = config;
        }
    }

    /// <summary>
    /// Set the channel diagnostic configuration.
    /// </summary>
    /// <param name="config">The channel diagnostic configuration to set.</param>
    /// <param name="chanNum">The channel to set the diagnostic configuration for.</param>
    public void setChanDiagConfig(ushort config, byte chanNum)
    {
        // Channel numbers other than 0 and 1 are ignored, so a bad index changes neither channel.
        if (chanNum == 0)
        {
            diagConfCh1 = config;
        }
        else if (chanNum == 1)
        {
            diagConfCh2 = config;
        }
    }

    /// <summary>
    /// Set the I2T configuration.
    /// </summary>
    /// <param name="config">The I2T configuration to set.</param>
    /// <param name="chanNum">The channel to set the I2T configuration for.</param>
    public void setI2TConfig(ushort config, byte chanNum)
    {
        // Channel numbers other than 0 and 1 are ignored, so a bad index changes neither channel.
        if (chanNum == 0)
        {
            i2tConfCh1 = config;
        }
        else if (chanNum == 1)
        {
            i2tConfCh2 = config;
        }
    }

    /// <summary>
    /// Set the device fault configuration.
    /// </summary>
    /// <param name="config">The device fault configuration to set.</param>
    public void setDevFault(ushort config)
    {
        devFault = config;
    }

    /// <summary>
    /// Set the firmware version.
    /// </summary>
    /// <param name="ver">The firmware version to set.</param>
    public void setFWVersion(ushort ver)
    {
        fwVersion = ver;
    }
}
