/*
 * Checks small library helpers: decimal parsing that accepts a comma or a point, KEY=VALUE
 * splitting into a dictionary, month differences, case-aware Contains, a millisecond clock, path
 * trimming, property-change notification and a plugin that calls its interface by method name. The
 * tests share no state.
 */
using System.ComponentModel;
using ClrLib;
using ClrLib.ExtensionMethods;
using ClrLib.SelectModuleUI;
using Xunit;

public class HelperTests
{
    [Fact]
    public void ParsesNumbersWrittenWithCommaOrPoint()
    {
        // A comma is taken as the decimal separator just like a point, and text that cannot be
        // parsed yields 0 instead of throwing.
        Assert.Equal(1.5, WeldavikConversion.dParseDouble("1,5"));
        Assert.Equal(2.25, WeldavikConversion.dParseDouble("2.25"));
        Assert.Equal(0, WeldavikConversion.dParseDouble("abc"));
        // The Try form reports success, and on failure, as with the empty string, it also resets
        // the out value to 0.
        Assert.True(WeldavikConversion.boTryParseDouble("-3,75", out double value));
        Assert.Equal(-3.75, value);
        Assert.False(WeldavikConversion.boTryParseDouble("", out value));
        Assert.Equal(0, value);
        // The text is parsed and then written back with a point and two decimals, so "3,456"
        // rounds to "3.46".
        Assert.Equal("3.46", WeldavikConversion.sToDoubleString("3,456"));
    }

    [Fact]
    public void SmallHelpers()
    {
        // A later duplicate key wins (PATH ends as /usr/bin), only the first '=' splits, so
        // JAVA_OPTS keeps "-Dx=1 -Dy=2", and an item without '=' maps to an empty value.
        var pairs = DictionaryHelper.DictionaryFromArray(new[] { "PATH=/bin", "HOME=/root", "PATH=/usr/bin", "JAVA_OPTS=-Dx=1 -Dy=2", "DEBUG" });
        Assert.Equal(new Dictionary<string, string> { { "PATH", "/usr/bin" }, { "HOME", "/root" }, { "JAVA_OPTS", "-Dx=1 -Dy=2" }, { "DEBUG", "" } }, pairs);
        // Month changes are counted, not elapsed time: one day across a month end gives 1, and
        // going back from March to February of the previous year gives -(12 + 1) = -13.
        Assert.Equal(1, new DateTime(2024, 1, 31).MonthDifference(new DateTime(2024, 2, 1)));
        Assert.Equal(-13, new DateTime(2024, 3, 1).MonthDifference(new DateTime(2023, 2, 28)));
        Assert.True("Weldavik".Contains("DAV", StringComparison.OrdinalIgnoreCase));
        Assert.False("Weldavik".Contains("DAV", StringComparison.Ordinal));
        // The clock is expected to agree with Unix epoch milliseconds to within one second either
        // way.
        Assert.InRange(WeldavikTime.CurrentTimeMillis() - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), -1000, 1000);
        Assert.Null(Str.sStripLastSlash(null));
        Assert.Equal("C:\\a", Str.sStripLastSlash("C:\\a\\"));
        // A trailing slash is ignored before the last segment is cut, and a bare name with no
        // separator has the parent "".
        Assert.Equal("/usr", Str.sParentPath("/usr/lib/"));
        Assert.Equal("", Str.sParentPath("name"));
    }

    /// <summary>
    /// Model exposes CheckPropertyChanged through SetName, whose result reports whether the stored
    /// value changed.
    /// </summary>
    private class Model : NotifyPropertyChangedBase
    {
        private string m_name;
        public bool SetName(string name) => CheckPropertyChanged(nameof(Name), ref m_name, ref name);
        public string Name => m_name;
    }

    [Fact]
    public void PropertyChangeIsRaisedOnlyForANewValue()
    {
        var model = new Model();
        var changed = new List<string>();
        model.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
        // Setting null over the initial null is no change, "a" is one, the repeated "a" is none
        // and going back to null is one, so exactly two events arrive.
        Assert.False(model.SetName(null));
        Assert.True(model.SetName("a"));
        Assert.False(model.SetName("a"));
        Assert.True(model.SetName(null));
        Assert.Equal(new[] { "Name", "Name" }, changed);
        Assert.Null(model.Name);
    }

    public class Mapper
    {
        public string Map(string id, int count) => id + "x" + count;
    }

    [Fact]
    public void PluginCallsItsInterfaceByMethodName()
    {
        var plugin = new Plugin { Interface = new Mapper(), Type = Plugin.TypeEnum.MAPPER };
        // The arguments are passed in order, so "A1" and 3 give "A1" + "x" + "3".
        Assert.Equal("A1x3", plugin.Invoke("Map", new object[] { "A1", 3 }));
        // The name is expected to be the assembly name of the test project, where Mapper is
        // defined.
        Assert.Equal("ClrLib.Tests", plugin.Name);
    }
}
