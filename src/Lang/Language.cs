/*
 * Wraps a ResourceManager over the SolreVex.Language resources and picks the culture from
 * GlobalOptions.LANGUAGE, so the indexer turns a key into its English or German string.
 */
using System.Globalization;
using System.Resources;

namespace Lang
{
	/// <summary>
	/// LanguageObject enables the use of a localized resx file
	/// </summary>
	internal class Language
	{
		internal ResourceManager resources;
		internal CultureInfo     culture;

		internal Language()
		{
			if(SolreVex.GlobalOptions.LANGUAGE == "english")
				this.culture = CultureInfo.CreateSpecificCulture("en-US");
			if(SolreVex.GlobalOptions.LANGUAGE == "deutsch")
				this.culture = CultureInfo.CreateSpecificCulture("de-DE");
			
			this.resources = new ResourceManager("SolreVex.Language", typeof(SolreVex.MainForm).Assembly);
		}
		internal string this[string id]
		{
			get 
			{ 
				// When LANGUAGE is neither value, culture stays null and ResourceManager falls
				// back to the current UI culture.
				return resources.GetString(id, this.culture);
			}
		}

	}
}
