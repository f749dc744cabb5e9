/*
 * Serializable snapshot of device and hardware details. The constructor takes all nine values at
 * once, read-only properties expose them, and ToString prints them for logs. Nothing in the class
 * changes a value after construction. The private fields carry SerializeField so Unity
 * serialization can still write and read them.
 */
using UnityEngine;
using System;

/// <summary>
/// Информация по устройству
/// </summary>
[Serializable]
public class DeviceInfo
{
    /// <summary>
    /// The parameters share the fields' names, which is why each assignment goes through this.
    /// </summary>
    public DeviceInfo(string _platform, string _device, string _graphicsDeviceName, int _graphicsDeviceVendorID, string _operatingSystem, string _processorType, int _processorCount, int _systemMemorySize, int _graphicsMemorySize)
    {
        this._platform = _platform;
        this._device = _device;
        this._graphicsDeviceName = _graphicsDeviceName;
        this._graphicsDeviceVendorID = _graphicsDeviceVendorID;
        this._operatingSystem = _operatingSystem;
        this._processorType = _processorType;
        this._processorCount = _processorCount;
        this._systemMemorySize = _systemMemorySize;
        this._graphicsMemorySize = _graphicsMemorySize;
    }

    #region Properties
    /// <summary>
    /// Memory sizes are stored as whole ints in whatever unit the caller passes; the class does no
    /// conversion.
    /// </summary>
    public int GraphicsMemorySize { get { return _graphicsMemorySize; } }
    public int SystemMemorySize { get { return _systemMemorySize; } }
    public int ProcessorCount { get { return _processorCount; } }
    public string ProcessorType { get { return _processorType; } }
    public string OperatingSystem { get { return _operatingSystem; } }
    public int GraphicsDeviceVendorID { get { return _graphicsDeviceVendorID; } }
    public string Platform { get { return _platform; } }
    public string Device { get { return _device; } }
    public string GraphicsDeviceName { get { return _graphicsDeviceName; } }
    #endregion

    #region Fields
    [SerializeField]
    private string _platform;

    [SerializeField]
    private string _device;

    [SerializeField]
    private string _graphicsDeviceName;

    [SerializeField]
    private int _graphicsDeviceVendorID;

    [SerializeField]
    private string _operatingSystem;

    [SerializeField]
    private string _processorType;

    [SerializeField]
    private int _processorCount;

    [SerializeField]
    private int _systemMemorySize;

    [SerializeField]
    private int _graphicsMemorySize;
    #endregion

    #region Methods
    public override string ToString()
    {
        // The placeholders are not in argument order. {4}, the operating system, prints right
        // after the device and before the graphics values {2} and {3}, so each label still matches
        // its own value.
        return string.Format("[DeviceInfo: _platform={0}, _device={1}, _operatingSystem={4}, _graphicsDeviceName={2}, _graphicsDeviceVendorID={3}, _processorType={5}, _processorCount={6}, _systemMemorySize={7}, _graphicsMemorySize={8}]",
                             _platform, _device, _graphicsDeviceName, _graphicsDeviceVendorID, _operatingSystem, _processorType, _processorCount, _systemMemorySize, _graphicsMemorySize);
    }
    #endregion
}
