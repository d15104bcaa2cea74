/*
 * Binding converters that turn a release-channel value into a boolean by comparing it with the
 * channel given as the converter parameter. On the way back they return that parameter, or its
 * name, when the bound value is true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Avalonia.Data.Converters;
using NetSparkleUpdater;
using NetSparkleUpdater.Enums;

namespace DalmeVio.Converters;

public class ChannelConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // The parameter must be a ReleaseChannel, because the cast is unconditional.
        return value is ReleaseChannel channel && channel == (ReleaseChannel)parameter;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Yields the parameter's channel only when checked; any other value gives null.
        return value is true ? parameter : null;
    }
}

public class SparkleUpdaterChannelConverter : IValueConverter
{
    public List<ReleaseChannel> AvailableChannels { get; } = new()
    {
        ReleaseChannel.Stable,
        ReleaseChannel.Beta,
        ReleaseChannel.Dev,
        ReleaseChannel.Canary
    };

    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not UpdateChannel UpdateChannel) return false;
        // The channel's Name must match a ReleaseChannel member exactly, or Enum.Parse throws.
        var channel = System.Enum.Parse<ReleaseChannel>(UpdateChannel.Name);
        return UpdateChannel.UseChannel && channel == (ReleaseChannel)parameter;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // First throws if the parameter is not in AvailableChannels; a false or null value is
        // passed back unchanged.
        return value is true ? AvailableChannels.First(x => x.Equals(parameter)).ToString() : value;
    }
}
