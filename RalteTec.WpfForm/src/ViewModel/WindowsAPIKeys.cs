/*
 * Property names of system-information records; AdapterRAM, Capacity and NumberOfCores are WMI
 * property names.
 */
using System;

namespace RalteTec.WpfForm.ViewModel
{
    /// <summary>
    /// 东西的Key
    /// </summary>
    public enum WindowsAPIKeys
    {
        Name,
        VideoProcessor,
        AdapterRAM,
        ScreenWidth,
        ScreenHeight,
        Version,
        Size,
        Capacity,
        NumberOfCores
    }
}
