// Stand-in for the Ixberex framework (in-house): game data tables (TDTableMetaData, TableLoader, DataStreamReader, EInt).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Ixberex
{
    // A table: the file Resources/Data/<fileName>.txt and the parse function that takes its bytes.
    public class TDTableMetaData
    {
        public TDTableMetaData(Action<byte[]> parse, string fileName)
        {
            onParse = parse;
            this.fileName = fileName;
        }

        public Action<byte[]> onParse { get; private set; }

        public string fileName { get; private set; }
    }

    public static class TableLoader
    {
        // Tables already parsed in this process; their parse functions append, so they run once.
        private static readonly HashSet<TDTableMetaData> s_Parsed = new HashSet<TDTableMetaData>();

        public static void Load(params TDTableMetaData[] tables)
        {
            foreach (TDTableMetaData table in tables)
            {
                if (s_Parsed.Contains(table))
                {
                    continue;
                }
                TextAsset asset = Resources.Load<TextAsset>("Data/" + table.fileName);
                if (asset == null)
                {
                    Log.e("Table file not found: Data/" + table.fileName);
                    continue;
                }
                s_Parsed.Add(table);
                try
                {
                    table.onParse(asset.bytes);
                }
                catch (Exception e)
                {
                    Log.e("Table " + table.fileName + " failed to parse: " + e);
                }
            }
        }
    }

    // Reads the table format: UTF-8, tab-separated, a header line of column names, then one row per
    // non-empty line. Cells are read column by column; a cell nobody reads is passed over.
    public class DataStreamReader
    {
        private readonly string[] m_Header;
        private readonly List<string[]> m_Rows = new List<string[]>();
        private int m_Row;
        private int m_Column = -1;

        public DataStreamReader(byte[] data)
        {
            string text = Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
            string[] lines = text.Split('\n');
            m_Header = lines[0].TrimEnd('\r').Split('\t');
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (!string.IsNullOrWhiteSpace(line))
                {
                    m_Rows.Add(line.Split('\t'));
                }
            }
        }

        public int GetRowCount()
        {
            return m_Rows.Count;
        }

        // For each file column, the slot the row class gave that column name, or -1.
        public int[] GetFieldIndex(Dictionary<string, int> fieldHeadIndex)
        {
            var result = new int[m_Header.Length];
            for (int i = 0; i < m_Header.Length; i++)
            {
                int slot;
                result[i] = fieldHeadIndex.TryGetValue(m_Header[i].Trim(), out slot) ? slot : -1;
            }
            return result;
        }

        // The next column of the current row, or -1 at the end of the row (the next call starts the next row).
        public int MoreFieldOnRow()
        {
            m_Column++;
            if (m_Column >= m_Header.Length)
            {
                m_Column = -1;
                m_Row++;
                return -1;
            }
            return m_Column;
        }

        public string ReadString()
        {
            string[] cells = m_Rows[m_Row];
            return m_Column < cells.Length ? cells[m_Column] : "";
        }

        public int ReadInt()
        {
            string cell = ReadString().Trim();
            if (cell.Length == 0)
            {
                return 0;
            }
            int value;
            if (int.TryParse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return (int)double.Parse(cell, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public bool ReadBool()
        {
            string cell = ReadString().Trim();
            return cell == "1" || string.Equals(cell, "true", StringComparison.OrdinalIgnoreCase);
        }
    }

    // An int as the table rows hold it.
    public struct EInt
    {
        private int m_Value;

        public static implicit operator EInt(int value)
        {
            return new EInt { m_Value = value };
        }

        public static implicit operator int(EInt value)
        {
            return value.m_Value;
        }

        public override string ToString()
        {
            return m_Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
