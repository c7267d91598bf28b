/*
 * Four picker formats, where Long is 0 and the default.
 */
using System.Windows;
using System.Windows.Controls;

namespace TALREVIK.Views.Controls
{
    public enum DateTimePickerFormat
    {
        Long,
        Short,
        Time,
        Custom,
    }
}
