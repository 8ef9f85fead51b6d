// Stand-in for SmartLocalization, written from the program's calls: the LanguageManager holds the
// texts it is handed (resx XML: <data name="key"><value>text</value></data>), answers by key, and
// tells LocalizedText components when the language changes; LocalizedText shows a key's text on a
// UnityEngine.UI.Text of its GameObject.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization
{
	public class LanguageManager : MonoBehaviour
	{
		private static LanguageManager _instance;
		private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

		/// <summary>Raised after ChangeLanguageWithData has put in a new language.</summary>
		internal event Action<LanguageManager> OnChangeLanguage;

		public static LanguageManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
				}
				return _instance;
			}
		}

		internal static LanguageManager Current { get { return _instance; } }

		public static void SetDontDestroyOnLoad()
		{
			DontDestroyOnLoad(Instance.gameObject);
		}

		/// <summary>Adds (or replaces) the keys of the resx text to the loaded ones.</summary>
		public void AppendLanguageWithTextData(string languageDataInResX)
		{
			foreach (var data in XDocument.Parse(languageDataInResX).Root.Elements("data"))
			{
				var value = data.Element("value");
				_texts[(string)data.Attribute("name")] = value == null ? string.Empty : value.Value;
			}
		}

		/// <summary>Puts in the language of the resx text in place of the loaded one.</summary>
		public void ChangeLanguageWithData(string languageDataInResX, string languageCode)
		{
			_texts.Clear();
			AppendLanguageWithTextData(languageDataInResX);
			if (OnChangeLanguage != null) OnChangeLanguage(this);
		}

		/// <summary>The text of the key, null when no loaded language has it.</summary>
		public string GetTextValue(string key)
		{
			string value;
			return key != null && _texts.TryGetValue(key, out value) ? value : null;
		}

		/// <summary>The text of the key, or the key itself when no loaded language has it.</summary>
		public string GetTextValueOrKeyname(string key)
		{
			return GetTextValue(key) ?? key;
		}
	}
}

namespace SmartLocalization.Editor
{
	[RequireComponent(typeof(Text))]
	public class LocalizedText : MonoBehaviour
	{
		public string localizedKey;
		private object[] _args = new object[0];

		public Text TextObject
		{
			get { return GetComponent<Text>(); }
		}

		private void Start()
		{
			LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;
			Refresh();
		}

		private void OnDestroy()
		{
			if (LanguageManager.Current != null) LanguageManager.Current.OnChangeLanguage -= OnChangeLanguage;
		}

		private void OnChangeLanguage(LanguageManager languageManager)
		{
			if (enabled) Refresh();
		}

		/// <summary>Shows the text of the key (an enum key by its name), formatted with the arguments.</summary>
		public void UpdateValue(object key, params object[] args)
		{
			localizedKey = key == null ? null : key.ToString();
			_args = args ?? new object[0];
			Refresh();
		}

		/// <summary>Shows the given text as is, in place of the key's.</summary>
		public void SetText(string text)
		{
			localizedKey = null;
			if (TextObject != null) TextObject.text = text;
		}

		private void Refresh()
		{
			if (string.IsNullOrEmpty(localizedKey) || TextObject == null) return;
			var value = LanguageManager.Instance.GetTextValueOrKeyname(localizedKey);
			TextObject.text = _args.Length == 0 ? value : string.Format(value, _args);
		}
	}
}
