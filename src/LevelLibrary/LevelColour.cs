using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace LevelLibrary
{
    /// <summary>
    /// Per-cell tint read from Content/Levels/LEVEL{n}C.txt: an optional PALETTE of "char R G B"
    /// lines (0-255, alpha 1), then an optional GRID of one char per cell. '.', chars not in the
    /// palette, missing cells and an empty file give exactly Color.white.
    /// </summary>
    [Serializable]
    public class LevelColour
    {
        private const int Size = 90;

        // Indexed x * Size + y.
        public Color[] colours = new Color[Size * Size];

        public LevelColour()
        {
            for (int i = 0; i < colours.Length; i++)
            {
                colours[i] = Color.white;
            }
        }

        /// <summary>
        /// Lines starting with '#' and blank lines are skipped.
        /// </summary>
        public void Load(Stream stream)
        {
            Dictionary<char, Color> palette = new Dictionary<char, Color>();
            string section = "";
            int row = 0;

            StreamReader reader = new StreamReader(stream);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.TrimEnd();
                if (line.Length == 0 || line[0] == '#')
                {
                    continue;
                }
                if (line == "PALETTE" || line == "GRID")
                {
                    section = line;
                    continue;
                }
                if (section == "PALETTE")
                {
                    string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length >= 4)
                    {
                        palette[parts[0][0]] = new Color(int.Parse(parts[1]) / 255f, int.Parse(parts[2]) / 255f, int.Parse(parts[3]) / 255f, 1f);
                    }
                }
                else if (section == "GRID")
                {
                    // A row is y, the column index is x.
                    for (int x = 0; x < line.Length && x < Size && row < Size; x++)
                    {
                        Color colour;
                        if (palette.TryGetValue(line[x], out colour))
                        {
                            colours[x * Size + row] = colour;
                        }
                    }
                    row++;
                }
            }
        }

        public Color GetValue(int x, int y)
        {
            return colours[x * Size + y];
        }
    }
}
