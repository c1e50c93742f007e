/*
 * Builds the sorted set of named colour themes a user can choose from. When the options name an
 * existing theme image, fourteen custom themes are read from pixels of that image and the built-in
 * themes are skipped. If the file is missing or reading it fails, a warning is shown and fourteen
 * built-in themes are added instead. Each Theme holds heading, cell, label and outline colours
 * plus a BlockBorders flag, and keys start with a two-digit number so the sorted order matches the
 * order of adding.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace CYNEZA.Olap.UI
{
    /// <summary>
    /// Themes
    /// </summary>
public class ThemesCollection : SortedList<string, Theme>
{
    /// <summary>
    /// All loading happens here, so an instance reflects the ThemePath in effect when it is built;
    /// a later change to the option needs a new collection.
    /// </summary>
    public ThemesCollection()
    {
        /* load themes from image if found */
        if ((InvestigatorOptions.GetInstance().ThemePath != null) && (InvestigatorOptions.GetInstance().ThemePath.Length > 0))
        {
            if (File.Exists(InvestigatorOptions.GetInstance().ThemePath))
            {
                try
                {
                    // Any failure from here on, including a file that is not a readable image, is
                    // caught below.
                    Bitmap bitmap = (Bitmap)Bitmap.FromFile(InvestigatorOptions.GetInstance().ThemePath);
                    // The image is read as a grid: fourteen columns, one per theme, 25 pixels
                    // apart starting at x = 155, and eleven rows, one per setting, 18 pixels apart
                    // starting at y = 2.
                    for (int i = 0; i < 14; i++)
                    {
                        Theme theme = new Theme();
                        for (int j = 0; j < 11; j++)
                        {
                            // For theme i = 3 and row j = 4 this samples (230, 74), which becomes
                            // that theme's CellTotalBackgroundColor. The last sample, i = 13 and j
                            // = 10, is at (480, 182), so the image must be at least 481 by 183
                            // pixels, or GetPixel throws and the custom themes are dropped.
                            int x = 155 + (i * 25);
                            int y = 2 + (j * 18);
                            Color color = bitmap.GetPixel(x, y);
                            switch (j)
                            {
                                case 0: theme.Heading1Color = color; break;
                                case 1: theme.Heading2Color = color; break;
                                case 2: theme.Heading3Color = color; break;
                                case 3: theme.CellBackgroundColor = color; break;
                                case 4: theme.CellTotalBackgroundColor = color; break;
                                case 5: theme.CellForegroundColor = color; break;
                                case 6: theme.LabelBackgroundColor = color; break;
                                case 7: theme.LabelTotalBackgroundColor = color; break;
                                case 8: theme.LabelForegroundColor = color; break;
                                case 9: theme.OutlineColor = color; break;
                                case 10:
                                    {
                                        // Only pure black, with alpha ignored, turns block borders
                                        // on; any other colour in this row turns them off.
                                        if ((color.R == 0) && (color.G == 0) && (color.B == 0))
                                        {
                                            theme.BlockBorders = true;
                                        }
                                        else
                                        {
                                            theme.BlockBorders = false;
                                        }
                                        break;
                                    }
                            }
                        }
                        // Keys run from '00:Custom0' to '13:Custom13'. The zero-padded prefix
                        // keeps them in numeric order, where unpadded numbers would sort 10 before
                        // 2.
                        Add(i.ToString("00") + ":Custom" + i.ToString(), theme);
                    }
                    // Returning here means a good image replaces the built-in themes entirely
                    // rather than adding to them.
                    return;
                }
                catch
                {
                    // The Clear after this warning removes any themes already taken from the image
                    // before the failure, so the list ends up holding only the built-in themes.
                    MessageBox.Show("A problem occurred processing the theme image file '" + InvestigatorOptions.GetInstance().ThemePath + "' does not exist.\nThe default themes will be loaded", "Warning.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    /* had trouble, so start over */
                    this.Clear();
                }
            }
            else
            {
                // A path that does not exist gets a similar warning and falls through to the
                // built-in themes.
                MessageBox.Show("The theme image file '" + InvestigatorOptions.GetInstance().ThemePath + "' does not exist.\nThe default themes will be loaded", "Warning.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /* basic */
        Theme theme00 = new Theme();
        // '01:Basic' leaves every setting as a new Theme has it.
        this.Add("01:Basic", theme00);
        /* blues */
        Theme theme01 = new Theme();
        // The six light themes, Blues to Oranges, set headings, backgrounds and outline but leave
        // CellForegroundColor, LabelForegroundColor and BlockBorders as a new Theme has them.
        theme01.Heading1Color = Color.FromArgb(31, 73, 125);
        // Heading2Color and Heading3Color match in every built-in theme that sets them; only a
        // theme image can make them differ.
        theme01.Heading2Color = Color.FromArgb(245, 157, 86);
        theme01.Heading3Color = Color.FromArgb(245, 157, 86);
        theme01.CellBackgroundColor = Color.FromArgb(252, 230, 212);
        theme01.CellTotalBackgroundColor = Color.FromArgb(250, 206, 170);
        theme01.LabelBackgroundColor = Color.FromArgb(214, 224, 236);
        theme01.LabelTotalBackgroundColor = Color.FromArgb(132, 162, 198);
        theme01.OutlineColor = Color.FromArgb(25, 54, 93);
        this.Add("02:Blues", theme01);
        /* reds */
        Theme theme02 = new Theme();
        theme02.Heading1Color = Color.FromArgb(192, 80, 77);
        theme02.Heading2Color = Color.FromArgb(157, 187, 97);
        theme02.Heading3Color = Color.FromArgb(157, 187, 97);
        theme02.CellBackgroundColor = Color.FromArgb(230, 238, 215);
        theme02.CellTotalBackgroundColor = Color.FromArgb(206, 221, 176);
        theme02.LabelBackgroundColor = Color.FromArgb(239, 211, 210);
        theme02.LabelTotalBackgroundColor = Color.FromArgb(207, 123, 121);
        theme02.OutlineColor = Color.FromArgb(144, 60, 57);
        this.Add("03:Reds", theme02);
        /* greens */
        Theme theme03 = new Theme();
        // Greens mirrors Reds: heading 1 trades with headings 2 and 3, and the cell and label
        // backgrounds trade places, (239, 211, 210) against (230, 238, 215).
        theme03.Heading1Color = Color.FromArgb(157, 187, 97);
        theme03.Heading2Color = Color.FromArgb(192, 80, 77);
        theme03.Heading3Color = Color.FromArgb(192, 80, 77);
        theme03.CellBackgroundColor = Color.FromArgb(239, 211, 210);
        theme03.CellTotalBackgroundColor = Color.FromArgb(223, 167, 166);
        theme03.LabelBackgroundColor = Color.FromArgb(230, 238, 215);
        theme03.LabelTotalBackgroundColor = Color.FromArgb(181, 204, 136);
        theme03.OutlineColor = Color.FromArgb(117, 140, 72);
        this.Add("04:Greens", theme03);
        /* purples */
        Theme theme04 = new Theme();
        theme04.Heading1Color = Color.FromArgb(128, 102, 160);
        theme04.Heading2Color = Color.FromArgb(75, 172, 198);
        theme04.Heading3Color = Color.FromArgb(75, 172, 198);
        theme04.CellBackgroundColor = Color.FromArgb(210, 234, 240);
        theme04.CellTotalBackgroundColor = Color.FromArgb(165, 213, 226);
        theme04.LabelBackgroundColor = Color.FromArgb(223, 216, 231);
        theme04.LabelTotalBackgroundColor = Color.FromArgb(159, 140, 183);
        theme04.OutlineColor = Color.FromArgb(96, 76, 120);
        this.Add("05:Purples", theme04);
        /* cyans */
        Theme theme05 = new Theme();
        theme05.Heading1Color = Color.FromArgb(75, 172, 198);
        theme05.Heading2Color = Color.FromArgb(245, 157, 86);
        theme05.Heading3Color = Color.FromArgb(245, 157, 86);
        theme05.CellBackgroundColor = Color.FromArgb(252, 230, 212);
        theme05.CellTotalBackgroundColor = Color.FromArgb(250, 206, 170);
        theme05.LabelBackgroundColor = Color.FromArgb(210, 234, 240);
        theme05.LabelTotalBackgroundColor = Color.FromArgb(120, 192, 212);
        theme05.OutlineColor = Color.FromArgb(56, 129, 148);
        this.Add("06:Cyans", theme05);
        /* oranges */
        Theme theme06 = new Theme();
        // Oranges uses one shade, (247, 181, 128), for both the cell total background and the
        // label background.
        theme06.Heading1Color = Color.FromArgb(245, 157, 86);
        theme06.Heading2Color = Color.FromArgb(75, 172, 198);
        theme06.Heading3Color = Color.FromArgb(75, 172, 198);
        theme06.CellBackgroundColor = Color.FromArgb(165, 213, 226);
        theme06.CellTotalBackgroundColor = Color.FromArgb(247, 181, 128);
        theme06.LabelBackgroundColor = Color.FromArgb(247, 181, 128);
        theme06.LabelTotalBackgroundColor = Color.FromArgb(245, 157, 86);
        theme06.OutlineColor = Color.FromArgb(183, 117, 64);
        this.Add("07:Oranges", theme06);
        /* dark monochrome */
        Theme theme07 = new Theme();
        // From DarkMonochrome on, every built-in theme sets white label text and BlockBorders
        // true, the pair that sets the dark themes apart from the light ones.
        theme07.Heading1Color = Color.Black;
        theme07.Heading2Color = Color.DarkGray;
        theme07.Heading3Color = Color.DarkGray;
        theme07.CellBackgroundColor = Color.White;
        theme07.CellTotalBackgroundColor = Color.Silver;
        theme07.LabelBackgroundColor = Color.DarkGray;
        theme07.LabelTotalBackgroundColor = Color.Black;
        theme07.LabelForegroundColor = Color.White;
        theme07.OutlineColor = Color.Black;
        theme07.BlockBorders = true;
        this.Add("08:DarkMonochrome", theme07);
        /* dark blues */
        Theme theme08 = new Theme();
        // DarkBlues keeps the Blues headings and cell background but uses darker labels, (87, 118,
        // 157) and (23, 54, 93), and a slightly different cell total.
        theme08.Heading1Color = Color.FromArgb(31, 73, 125);
        theme08.Heading2Color = Color.FromArgb(245, 157, 86);
        theme08.Heading3Color = Color.FromArgb(245, 157, 86);
        theme08.CellBackgroundColor = Color.FromArgb(252, 230, 212);
        theme08.CellTotalBackgroundColor = Color.FromArgb(242, 181, 128);
        theme08.LabelBackgroundColor = Color.FromArgb(87, 118, 157);
        theme08.LabelTotalBackgroundColor = Color.FromArgb(23, 54, 93);
        theme08.LabelForegroundColor = Color.White;
        theme08.OutlineColor = Color.FromArgb(15, 36, 62);
        theme08.BlockBorders = true;
        this.Add("09:DarkBlues", theme08);
        /* dark reds */
        Theme theme09 = new Theme();
        theme09.Heading1Color = Color.FromArgb(192, 80, 77);
        theme09.Heading2Color = Color.FromArgb(157, 187, 97);
        theme09.Heading3Color = Color.FromArgb(157, 187, 97);
        theme09.CellBackgroundColor = Color.FromArgb(230, 238, 215);
        theme09.CellTotalBackgroundColor = Color.FromArgb(206, 221, 176);
        // The label shades step down one level from the light theme: this label background, (207,
        // 123, 121), is the Reds label total, and the label total, (144, 60, 57), is the Reds
        // outline. DarkGreens, DarkPurples and DarkCyans follow the same pattern.
        theme09.LabelBackgroundColor = Color.FromArgb(207, 123, 121);
        theme09.LabelTotalBackgroundColor = Color.FromArgb(144, 60, 57);
        theme09.LabelForegroundColor = Color.White;
        theme09.OutlineColor = Color.FromArgb(96, 40, 38);
        theme09.BlockBorders = true;
        this.Add("10:DarkReds", theme09);
        /* dark greens */
        Theme theme10 = new Theme();
        theme10.Heading1Color = Color.FromArgb(157, 187, 97);
        theme10.Heading2Color = Color.FromArgb(192, 80, 77);
        theme10.Heading3Color = Color.FromArgb(192, 80, 77);
        theme10.CellBackgroundColor = Color.FromArgb(239, 211, 210);
        theme10.CellTotalBackgroundColor = Color.FromArgb(223, 167, 166);
        theme10.LabelBackgroundColor = Color.FromArgb(181, 204, 136);
        theme10.LabelTotalBackgroundColor = Color.FromArgb(117, 140, 72);
        theme10.LabelForegroundColor = Color.White;
        theme10.OutlineColor = Color.FromArgb(78, 93, 48);
        theme10.BlockBorders = true;
        this.Add("11:DarkGreens", theme10);
        /* dark purples */
        Theme theme11 = new Theme();
        theme11.Heading1Color = Color.FromArgb(128, 102, 160);
        theme11.Heading2Color = Color.FromArgb(75, 172, 198);
        theme11.Heading3Color = Color.FromArgb(75, 172, 198);
        theme11.CellBackgroundColor = Color.FromArgb(210, 234, 240);
        theme11.CellTotalBackgroundColor = Color.FromArgb(165, 213, 226);
        theme11.LabelBackgroundColor = Color.FromArgb(159, 140, 183);
        theme11.LabelTotalBackgroundColor = Color.FromArgb(96, 76, 120);
        theme11.LabelForegroundColor = Color.White;
        theme11.OutlineColor = Color.FromArgb(64, 51, 80);
        theme11.BlockBorders = true;
        this.Add("12:DarkPurples", theme11);
        /* dark Cyans */
        Theme theme12 = new Theme();
        theme12.Heading1Color = Color.FromArgb(75, 172, 198);
        theme12.Heading2Color = Color.FromArgb(245, 157, 86);
        theme12.Heading3Color = Color.FromArgb(245, 157, 86);
        theme12.CellBackgroundColor = Color.FromArgb(252, 230, 212);
        theme12.CellTotalBackgroundColor = Color.FromArgb(250, 206, 170);
        theme12.LabelBackgroundColor = Color.FromArgb(120, 192, 212);
        theme12.LabelTotalBackgroundColor = Color.FromArgb(56, 129, 148);
        theme12.LabelForegroundColor = Color.White;
        theme12.OutlineColor = Color.FromArgb(37, 86, 99);
        theme12.BlockBorders = true;
        this.Add("13:DarkCyans", theme12);
        /* dark Oranges */
        Theme theme13 = new Theme();
        theme13.Heading1Color = Color.FromArgb(245, 157, 86);
        theme13.Heading2Color = Color.FromArgb(75, 172, 198);
        theme13.Heading3Color = Color.FromArgb(75, 172, 198);
        // DarkOranges takes the cell colours of Purples, (210, 234, 240) and (165, 213, 226),
        // rather than those of Oranges; its label total is the Oranges outline.
        theme13.CellBackgroundColor = Color.FromArgb(210, 234, 240);
        theme13.CellTotalBackgroundColor = Color.FromArgb(165, 213, 226);
        theme13.LabelBackgroundColor = Color.FromArgb(247, 181, 128);
        theme13.LabelTotalBackgroundColor = Color.FromArgb(183, 117, 64);
        theme13.LabelForegroundColor = Color.White;
        theme13.OutlineColor = Color.FromArgb(122, 78, 43);
        theme13.BlockBorders = true;
        // SortedList.Add throws on a duplicate key, so any added theme needs a key not used above,
        // and its prefix decides where it sorts.
        this.Add("14:DarkOranges", theme13);

    }

}
}
