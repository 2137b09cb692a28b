/*
 * Parses a map of keys to comma-separated integer triples into FontDictionaryData structs held in
 * a Hashtable, then answers lookups by copying the stored triple into an out parameter. A value
 * with fewer than three fields, or a field that is not an integer, throws during construction.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace SymphonyEngine {
	public class FontDictionary {
		Hashtable fontDictionary = new Hashtable();

		public FontDictionary(Dictionary<string, string> fontDictionary) {
			foreach (KeyValuePair<string, string> kvp in fontDictionary) {
				string data = kvp.Value.ToString();
				string[] strings = data.Split(new char[] { ',' });
				FontDictionaryData fontDictionaryData;
				fontDictionaryData.textureID = int.Parse(strings[0].ToString());
				fontDictionaryData.textureU = int.Parse(strings[1].ToString());
				fontDictionaryData.textureV = int.Parse(strings[2].ToString());
				// A later key equal to an earlier one overwrites it rather than throwing.
				this.fontDictionary[kvp.Key.ToString()] = fontDictionaryData;
			}
			return;
		}

		public void GetFontDictionaryData(string key, out FontDictionaryData fontDictionaryDataOut) {
			// A missing key reads as null from the Hashtable, so the out value gets textureID -1
			// and zero U and V instead of an exception.
			if (fontDictionary[key] == null) {
				fontDictionaryDataOut.textureID = -1;
				fontDictionaryDataOut.textureU = 0;
				fontDictionaryDataOut.textureV = 0;
				return;
			} else {
				FontDictionaryData fontDictionaryData = (FontDictionaryData)fontDictionary[key];
				fontDictionaryDataOut.textureID = fontDictionaryData.textureID;
				fontDictionaryDataOut.textureU = fontDictionaryData.textureU;
				fontDictionaryDataOut.textureV = fontDictionaryData.textureV;
				return;
			}
		}
	}
}
