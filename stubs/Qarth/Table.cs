// Stand-in for Qarth's data tables: TDTableMetaData and the loader that parses each table from
// Resources/Config/<name>.txt, DataStreamReader for that tab-separated format (a header row, then
// one row per record), EInt, and the language and constant tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Qarth
{
    public delegate void DTableOnParse(byte[] fileData);

    public class TDTableMetaData
    {
        internal readonly DTableOnParse m_OnParse;
        internal readonly string m_TableName;

        public TDTableMetaData(DTableOnParse onParse, string tableName)
        {
            m_OnParse = onParse;
            m_TableName = tableName;
        }
    }

    public static class TDTableLoader
    {
        public static void Load(IEnumerable<TDTableMetaData> tables)
        {
            foreach (TDTableMetaData table in tables)
            {
                table.m_OnParse(File.ReadAllBytes(Path.Combine(View.ResourcesPath, "Config", table.m_TableName + ".txt")));
            }
        }
    }

    public class DataStreamReader
    {
        private readonly string[] m_Header;
        private readonly List<string[]> m_Rows = new List<string[]>();
        private int m_Row;
        private int m_Column = -1;

        public DataStreamReader(byte[] data)
        {
            string[] lines = Encoding.UTF8.GetString(data).Replace("\r", "").Split('\n');
            m_Header = lines[0].Split('\t');
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length > 0)
                {
                    m_Rows.Add(lines[i].Split('\t'));
                }
            }
        }

        public int GetRowCount()
        {
            return m_Rows.Count;
        }

        /// <summary>
        /// For each column, the number its header has in the given map, or -1.
        /// </summary>
        public int[] GetFieldIndex(Dictionary<string, int> headIndex)
        {
            int[] index = new int[m_Header.Length];
            for (int i = 0; i < m_Header.Length; i++)
            {
                int value;
                index[i] = headIndex.TryGetValue(m_Header[i].Trim(), out value) ? value : -1;
            }
            return index;
        }

        /// <summary>
        /// Moves to the next field of the current row and returns its column, or -1 (and moves on
        /// to the next row) at the end of the row.
        /// </summary>
        public int MoreFieldOnRow()
        {
            if (m_Column + 1 < Math.Min(m_Rows[m_Row].Length, m_Header.Length))
            {
                return ++m_Column;
            }
            m_Row++;
            m_Column = -1;
            return -1;
        }

        public string ReadString()
        {
            return m_Rows[m_Row][m_Column].Trim();
        }

        public int ReadInt()
        {
            string text = ReadString();
            return text.Length == 0 ? 0 : int.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Replaces the contents of pairs with one entry per row: the key column to the value
        /// column.
        /// </summary>
        internal static void ReadPairs(byte[] data, string keyColumn, string valueColumn, Dictionary<string, string> pairs)
        {
            pairs.Clear();
            DataStreamReader dataR = new DataStreamReader(data);
            int[] index = dataR.GetFieldIndex(new Dictionary<string, int> { { keyColumn, 0 }, { valueColumn, 1 } });
            for (int i = 0; i < dataR.GetRowCount(); i++)
            {
                string[] pair = new string[2];
                int field;
                while ((field = dataR.MoreFieldOnRow()) != -1)
                {
                    if (index[field] >= 0)
                    {
                        pair[index[field]] = dataR.ReadString();
                    }
                }
                pairs[pair[0]] = pair[1] ?? "";
            }
        }

        public bool ReadBool()
        {
            string text = ReadString().ToLowerInvariant();
            return text == "true" || text == "1";
        }
    }

    public struct EInt
    {
        private int m_Value;

        public static implicit operator int(EInt value)
        {
            return value.m_Value;
        }

        public static implicit operator EInt(int value)
        {
            return new EInt { m_Value = value };
        }
    }

    public class I18Mgr : TSingleton<I18Mgr>
    {
        public SystemLanguage language
        {
            get { return SystemLanguage.English; }
        }
    }

    /// <summary>
    /// Columns: Id, then one column per language; the text of the current language is kept.
    /// </summary>
    public static class TDLanguageTable
    {
        private static readonly Dictionary<string, string> s_Texts = new Dictionary<string, string>();

        public static TDTableMetaData metaData { get; } = new TDTableMetaData(Parse, "Language");

        public static void Parse(byte[] fileData)
        {
            DataStreamReader.ReadPairs(fileData, "Id", TSingleton<I18Mgr>.S.language.ToString(), s_Texts);
        }

        /// <summary>
        /// A missing key reads as the key itself.
        /// </summary>
        public static string Get(string key)
        {
            string text;
            if (s_Texts.TryGetValue(key, out text))
            {
                return text;
            }
            Log.w("No text for " + key);
            return key;
        }
    }

    public enum ConstType
    {
        SOUND_BUTTONCLICK
    }

    /// <summary>
    /// Columns: Key, Value.
    /// </summary>
    public static class TDConstTable
    {
        private static readonly Dictionary<string, string> s_Values = new Dictionary<string, string>();

        public static TDTableMetaData metaData { get; } = new TDTableMetaData(Parse, "Const");

        public static void Parse(byte[] fileData)
        {
            DataStreamReader.ReadPairs(fileData, "Key", "Value", s_Values);
        }

        public static string QueryString<T>(T key, string defaultValue)
        {
            string value;
            return s_Values.TryGetValue(key.ToString(), out value) ? value : defaultValue;
        }
    }
}
