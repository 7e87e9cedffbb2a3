using System.IO;
using System.Xml;
using Xunit;
using YGlobalDefinitions;

public class SettingsTests
{
    [Fact]
    public void AValueAndANestedTipKeyAreWrittenToConfigXmlAndReadBack()
    {
        AppSettingsStore.SetValue(AppSettingsStore.TextArgLimitCharsKey, 33);
        AppSettingsStore.SetValue(AppSettingsStore.TipMoveItemsKey, false);

        var file = new XmlDocument();
        file.Load(AppConstants.ConfigFilePath);
        Assert.Equal("33", file.SelectSingleNode("//AppSettings/TextArgLimitChars").InnerText);
        Assert.Equal("0", file.SelectSingleNode("//AppSettings/Tips/TipMoveItems").InnerText);
        Assert.Equal(33, AppSettingsStore.GetInt(AppSettingsStore.TextArgLimitCharsKey));
        Assert.False(AppSettingsStore.GetBool(AppSettingsStore.TipMoveItemsKey));

        AppSettingsStore.RemoveValue(AppSettingsStore.TextArgLimitCharsKey.Key);
        Assert.Equal(50, AppSettingsStore.GetInt(AppSettingsStore.TextArgLimitCharsKey));
    }

    [Fact]
    public void AnEnumValueWithoutANameIsNotWritten()
    {
        int stored = AppSettingsStore.GetEnumValue(AppSettingsStore.ImageTextRecordKey, typeof(enumImageTextRecord));
        AppSettingsStore.WriteValue(AppSettingsStore.ImageTextRecordKey, typeof(enumImageTextRecord), 9);
        Assert.Equal(stored, AppSettingsStore.GetEnumValue(AppSettingsStore.ImageTextRecordKey, typeof(enumImageTextRecord)));
    }
}
