// Stand-in for the locale plug-in (PreciseLocale): the device's locale is read from the machine's
// current culture, so that LANG=pt_BR.UTF-8 gives language pt and region BR.
using System.Globalization;

public static class PreciseLocale
{
	private static CultureInfo Culture { get { return CultureInfo.CurrentCulture; } }

	private static RegionInfo Region { get { return Culture.IsNeutralCulture || Culture.Name == "" ? null : new RegionInfo(Culture.Name); } }

	public static string GetLanguageID() { return Culture.Name.Replace('-', '_'); }

	public static string GetLanguage() { return Culture.TwoLetterISOLanguageName; }

	public static string GetRegion() { return Region?.TwoLetterISORegionName ?? ""; }

	public static string GetCurrencyCode() { return Region?.ISOCurrencySymbol ?? ""; }

	public static string GetCurrencySymbol() { return Region?.CurrencySymbol ?? ""; }
}
