/*
 * Localizes the investigator ribbon dialog by looking up each caption and tooltip in the NLS
 * string table by numeric index and writing it onto the dialog's controls. Most steps assign one
 * looked-up string to one control's Text. A few labels join two entries or add fixed punctuation,
 * and the page-margin presets are rewritten by swapping English words inside their existing text.
 * Tooltips are then registered on the shared super-tooltip component, one header and body pair per
 * control. Because the method reads and writes control fields, those controls must already exist
 * when it runs.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.AnalysisServices.AdomdClient;
using ADOMD = Microsoft.AnalysisServices.AdomdClient;

using CYNEZA.FormControls;
using CYNEZA.Olap.Tools;

using DevComponents.DotNetBar;

namespace CYNEZA.Olap.UI
{
	internal partial class InvestigatorDialog2007 : Office2007RibbonForm
	{
		/// <summary>
		/// The method runs top to bottom with no branching. If any lookup or control access throws,
		/// every control after that point keeps its previous text. Calling it again re-applies the
		/// plain assignments, but the margin presets do not change a second time, because their
		/// English tokens were already replaced on the first run.
		/// </summary>
		private void SetUICulture ()
        {
            // Index order does not follow screen order. Each call pulls one fixed entry, so
            // changing what a control shows means editing that table entry or the index here.
            // Editing a shared entry also changes every other control that uses it.
            m_homeTab.Text = NLS.GetString(7);
            m_selectCubeButton.Text = NLS.GetString(1);
            m_datasourceButton.Text = NLS.GetString(2);
            m_cubeButton.Text = NLS.GetString(3);
            m_sourceRibbonBar.Text = NLS.GetString(4);
            m_autoExecuteCheckbox.Text = NLS.GetString(5);
            m_buttonExecute.Text = NLS.GetString(6);
            m_clipboardBar.Text = NLS.GetString(8);
            // Index 9 is shared by both paste buttons, so they always show the same caption.
            m_btnPaste.Text = NLS.GetString(9);
            m_pasteButton2.Text = NLS.GetString(9);
            m_pasteSpecialButton.Text = NLS.GetString(10);
            m_btnCopy.Text = NLS.GetString(12);
            m_btnSapVariables.Text = NLS.GetString(35);
            m_axisOptionsRibbonBar.Text = NLS.GetString(13);
            m_rowAxisRadio.Text = NLS.GetString(14);
            m_columnAxisRadio.Text = NLS.GetString(15);
            m_memberPropertiesButton.Text = NLS.GetString(16);
            m_cbNonEmpty.Text = NLS.GetString(17);
            m_btnAdvancedAxisOptions.Text = NLS.GetString(466);
            m_sortRibbonBar.Text = NLS.GetString(18);
            m_sortButton.Text = NLS.GetString(19);
            m_filterButton.Text = NLS.GetString(21);
            // Index 261 also labels m_tableClearBar on the table tab, so editing that entry
            // renames both.
            m_filterClearButton.Text = NLS.GetString(261);
            m_filterReapplyButton.Text = NLS.GetString(488);
            m_ribbonBarData.Text = NLS.GetString(22);
            m_lblScale.Text = NLS.GetString(23);
            m_scaleUnits.Text = NLS.GetString(24);
            m_scaleThousands.Text = NLS.GetString(36);
            m_scaleMillions.Text = NLS.GetString(37);
            m_lblFormatString.Text = NLS.GetString(25);
            m_modelingRibbonBar.Text = NLS.GetString(27);
            m_modelingButton.Text = NLS.GetString(28);
            m_modelSave.Text = NLS.GetString(29);
            m_rollbackButton.Text = NLS.GetString(30);
            m_toolsRibbonBar.Text = NLS.GetString(31);
            m_helpButton.Text = NLS.GetString(32);

            // The filter axis bar reuses index 21 from m_filterButton, so the two always carry the
            // same word.
            m_axisBarsFilter.Text = NLS.GetString(21);
            // The slash is a literal and is not localized. The label is built from two separate
            // entries rather than one combined string.
            m_axisBarsRowColumn.Text = NLS.GetString(211) + "/" + NLS.GetString(210);				// Row / Column
            m_axisBars.Text = NLS.GetString(550);													// Opt

            m_calculationsTab.Text = NLS.GetString(38);

            m_functionInsert.Text = NLS.GetString(39);
            m_buttonFieldInsert.Text = NLS.GetString(40);
            m_buttonMetadataInsert.Text = NLS.GetString(41);
            m_buttonFunctionInsert.Text = NLS.GetString(42);

            m_functionLibraryMdx.Text = NLS.GetString(43);
            m_functionLibraryVb.Text = NLS.GetString(45);
            m_calculationOptionsBar.Text = NLS.GetString(65);
            m_spreadsheetMode.Text = NLS.GetString(66);

            m_formattingTab.Text = NLS.GetString(249);		// Formatting
            // Each side name is fetched once and reused by all four margin presets below, so the
            // four descriptions use identical wording.
            string top = NLS.GetString(217), bottom = NLS.GetString(218), left = NLS.GetString(230), right = NLS.GetString(231);
            m_pageSetupBar.Text = NLS.GetString(227);				// Page Setup
            m_pageLayoutMargins.Text = NLS.GetString(228);			// Page Layout
            // Unlike the other captions, this edits the text already on the item. String.Replace
            // is ordinal and case-sensitive, so each exact English token is swapped for its
            // localized word, and all other characters are kept. A token that is absent leaves the
            // text unchanged. The replacements run in sequence, so a localized word inserted by an
            // earlier Replace is itself searched by the later ones.
            m_marginsNormal.Text = m_marginsNormal.Text.Replace("Normal", NLS.GetString(232)).Replace("Top", top).Replace("Bottom", bottom).Replace("Left", left).Replace("Right", right);
            // This uses the same token-swap pattern with the preset name "Narrow", and the next
            // two presets do the same for "Moderate" and "Wide".
            m_marginsNarrow.Text = m_marginsNarrow.Text.Replace("Narrow", NLS.GetString(233)).Replace("Top", top).Replace("Bottom", bottom).Replace("Left", left).Replace("Right", right);
            m_marginsModerate.Text = m_marginsModerate.Text.Replace("Moderate", NLS.GetString(234)).Replace("Top", top).Replace("Bottom", bottom).Replace("Left", left).Replace("Right", right);
            m_marginsWide.Text = m_marginsWide.Text.Replace("Wide", NLS.GetString(235)).Replace("Top", top).Replace("Bottom", bottom).Replace("Left", left).Replace("Right", right);
            m_pageLayoutOrientation.Text = NLS.GetString(236);		// Page Orientation
            m_pageLayoutPortrait.Text = NLS.GetString(237);			// Portrait
            m_pageLayoutLandscape.Text = NLS.GetString(238);		// Landscape
            m_pageLayoutSize.Text = NLS.GetString(239);				// Size

            m_fontRibbonBar.Text = NLS.GetString(240);				// Font
            m_paragraphRibbonBar.Text = NLS.GetString(241);			// Paragraph
            m_formatStyles.Text = NLS.GetString(242);				// Styles
            m_elementsBar.Text = NLS.GetString(243);				// Elements
            // Index 39 is also the caption of m_functionInsert on the calculations tab.
            m_btnInsertElements.Text = NLS.GetString(39);			// Insert
            m_btnDeleteElement.Text = NLS.GetString(244);			// Delete
            m_btnInsertTextArea.Text = NLS.GetString(245);			// Insert Text Area
            m_btnInsertLayoutTable.Text = NLS.GetString(246);		// Insert Layout Table
            m_btnInsertPicture.Text = NLS.GetString(247);			// Insert Picture
            m_btnInsertField.Text = NLS.GetString(248);				// Insert Field
            m_tableTab.Text = NLS.GetString(250);					// Table
            m_tableAlignBar.Text = NLS.GetString(251);				// Align
            // Indices 230 and 231 are the same entries held in left and right for the margin
            // texts, so alignment buttons and margin descriptions stay consistent.
            m_tableAlignLeft.Text = NLS.GetString(230);				// Left
            m_tableAlignRight.Text = NLS.GetString(231);			// Right
            m_tableAlignCenter.Text = NLS.GetString(252);			// Center

            m_tableLayout.Text = NLS.GetString(253);				// Layout
            m_collapseLabels.Text = NLS.GetString(254);				// Collapse labels
            m_pageBreaks.Text = NLS.GetString(255);					// Page breaks
            m_layoutGrouped.Text = NLS.GetString(256);				// Grouped
            m_layoutMatrix.Text = NLS.GetString(257);				// Matrix
            m_pageBreakLevelChange.Text = NLS.GetString(258);		// Level change
            m_pageGroup1.Text = NLS.GetString(259);					// After each...1

            m_tableStylesBar.Text = NLS.GetString(260);				// Table Styles
            m_tableClearBar.Text = NLS.GetString(261);
            m_clearFormatting.Text = NLS.GetString(262);			// Clear Formatting

            m_buttonNew.Text = NLS.GetString(263);			// New Query
            m_buttonOpen.Text = NLS.GetString(264);			// Open Query
            m_fileOpenFile.Text = NLS.GetString(265);		// Open File
            m_buttonOpenServer.Text = NLS.GetString(266);	// Open Server
            // The "..." on Save and Save As is appended as a literal after the lookup. A
            // translation that already ends in an ellipsis would therefore show it twice.
            m_buttonSave.Text = NLS.GetString(29) + "..."; 	   // Save -->
            m_buttonSaveServer.Text = NLS.GetString(104);	// Save Preview to Server
            m_buttonSaveAs.Text = NLS.GetString(269) + "...";// Save As -->
            m_filePrint.Text = NLS.GetString(270);			// Print Preview
            m_publishButton.Text = NLS.GetString(271);		// Publish to ...
            m_buttonClose.Text = NLS.GetString(178);		// Close
            m_optionsButton.Text = NLS.GetString(225);		// Options
            m_exitButton.Text = NLS.GetString(273);			// Exit
            m_recentQueriesLabel.Text = NLS.GetString(274); // Recent Queries

            // This uses the same literal-ellipsis suffix as Save and Save As, so it carries the
            // same caveat.
            m_pageBreakMore.Text = NLS.GetString(558) + "...";		// More...

            // Tooltips..
            m_superTooltip.SetSuperTooltip(m_selectCubeButton, new SuperTooltipInfo(NLS.GetString(276), "", NLS.GetString(275), null, null, eTooltipColor.Formula));
            // Each SuperTooltipInfo gets a localized header, an empty footer, a localized body, no
            // body or footer image, and the Formula color scheme. Here the header and body come
            // from adjacent entries, 277 and 278. Most of the following tooltips use the same
            // paired pattern.
            m_superTooltip.SetSuperTooltip(m_collapseLabels, new SuperTooltipInfo(NLS.GetString(277), "", NLS.GetString(278), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_pageBreaks, new SuperTooltipInfo(NLS.GetString(279), "", NLS.GetString(280), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_tableAlignLeft, new SuperTooltipInfo(NLS.GetString(281), "", NLS.GetString(282), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_tableAlignCenter, new SuperTooltipInfo(NLS.GetString(283), "", NLS.GetString(284), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_tableAlignRight, new SuperTooltipInfo(NLS.GetString(285), "", NLS.GetString(286), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_indentLeft, new SuperTooltipInfo(NLS.GetString(287), "", NLS.GetString(288), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_indentRight, new SuperTooltipInfo(NLS.GetString(289), "", NLS.GetString(290), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_backgroundColor, new SuperTooltipInfo(NLS.GetString(291), "", NLS.GetString(292), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_borderPicker, new SuperTooltipInfo(NLS.GetString(293), "", NLS.GetString(294), null, null, eTooltipColor.Formula));
            // Keyboard hints such as " (Ctrl + L)" are appended as fixed text after the localized
            // header, so every culture shows them untranslated. The matching shortcut handling is
            // not set up by this method.
            m_superTooltip.SetSuperTooltip(m_justifyLeft, new SuperTooltipInfo(NLS.GetString(295) + " (Ctrl + L)", "", NLS.GetString(296), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_justifyCenter, new SuperTooltipInfo(NLS.GetString(297) + " (Ctrl + E)", "", NLS.GetString(298), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_justifyRight, new SuperTooltipInfo(NLS.GetString(299) + " (Ctrl + R)", "", NLS.GetString(300), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_fontBold, new SuperTooltipInfo(NLS.GetString(301) + " (Ctrl + B)", "", NLS.GetString(302), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_fontItalic, new SuperTooltipInfo(NLS.GetString(303) + " (Ctrl + I)", "", NLS.GetString(304), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_fontUnderline, new SuperTooltipInfo(NLS.GetString(305) + " (Ctrl + U)", "", NLS.GetString(306), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_fontLarger, new SuperTooltipInfo(NLS.GetString(307), "", NLS.GetString(308), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_fontSmaller, new SuperTooltipInfo(NLS.GetString(309), "", NLS.GetString(310), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_fontColor, new SuperTooltipInfo(NLS.GetString(311), "", NLS.GetString(312), null, null, eTooltipColor.Formula));
            // Some tooltip headers reuse the caption's own index, as 228 does here and 66, 32, 25,
            // 19, 21 and 35 do below, so the tooltip title matches the control's label.
            m_superTooltip.SetSuperTooltip(m_pageLayoutMargins, new SuperTooltipInfo(NLS.GetString(228), "", NLS.GetString(313), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_pageLayoutOrientation, new SuperTooltipInfo(NLS.GetString(314), "", NLS.GetString(315), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_pageLayoutSize, new SuperTooltipInfo(NLS.GetString(316), "", NLS.GetString(317), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_spreadsheetMode, new SuperTooltipInfo(NLS.GetString(66), "", NLS.GetString(319), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_buttonFieldInsert, new SuperTooltipInfo(NLS.GetString(320), "", NLS.GetString(321), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_buttonMetadataInsert, new SuperTooltipInfo(NLS.GetString(322), "", NLS.GetString(323), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_buttonFunctionInsert, new SuperTooltipInfo(NLS.GetString(324), "", NLS.GetString(325), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_helpButton, new SuperTooltipInfo(NLS.GetString(32), "", NLS.GetString(326), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_modelingButton, new SuperTooltipInfo(NLS.GetString(327), "", NLS.GetString(328), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_modelSave, new SuperTooltipInfo(NLS.GetString(329), "", NLS.GetString(330), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_comboScale, new SuperTooltipInfo(NLS.GetString(331), "", NLS.GetString(332), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_tbFormatString, new SuperTooltipInfo(NLS.GetString(25), "", NLS.GetString(333), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_sortAscendingButton, new SuperTooltipInfo(NLS.GetString(124), "", NLS.GetString(334), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_sortDescendingButton, new SuperTooltipInfo(NLS.GetString(123), "", NLS.GetString(335), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_sortButton, new SuperTooltipInfo(NLS.GetString(19), "", NLS.GetString(336), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_filterButton, new SuperTooltipInfo(NLS.GetString(21), "", NLS.GetString(337), null, null, eTooltipColor.Formula));
            // The clear-filter tooltip header uses index 125, while the button caption uses 261.
            // The title can therefore read differently from the label.
            m_superTooltip.SetSuperTooltip(m_filterClearButton, new SuperTooltipInfo(NLS.GetString(125), "", NLS.GetString(338), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_filterReapplyButton, new SuperTooltipInfo(NLS.GetString(339), "", NLS.GetString(340), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_rowAxisRadio, new SuperTooltipInfo(NLS.GetString(341), "", NLS.GetString(342), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_columnAxisRadio, new SuperTooltipInfo(NLS.GetString(343), "", NLS.GetString(344), null, null, eTooltipColor.Formula));
            // m_tupleCombo gets only a tooltip. Its text is not set in this method, and the same
            // holds for the indent, color, border and font controls above.
            m_superTooltip.SetSuperTooltip(m_tupleCombo, new SuperTooltipInfo(NLS.GetString(346), "", NLS.GetString(347), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_memberPropertiesButton, new SuperTooltipInfo(NLS.GetString(348), "", NLS.GetString(349), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_cbNonEmpty, new SuperTooltipInfo(NLS.GetString(350), "", NLS.GetString(351), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_btnSapVariables, new SuperTooltipInfo(NLS.GetString(35), "", NLS.GetString(353), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_autoExecuteCheckbox, new SuperTooltipInfo(NLS.GetString(354), "", NLS.GetString(355), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_buttonExecute, new SuperTooltipInfo(NLS.GetString(356), "", NLS.GetString(357), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_btnInsertColumnLeft, new SuperTooltipInfo(NLS.GetString(358), "", NLS.GetString(359), null, null, eTooltipColor.Formula));
            m_superTooltip.SetSuperTooltip(m_btnInsertColumnRight, new SuperTooltipInfo(NLS.GetString(360), "", NLS.GetString(361), null, null, eTooltipColor.Formula));
            // m_btnMdxMode, like m_btnInsertColumnLeft and m_btnInsertColumnRight, receives a
            // tooltip here but no caption.
            m_superTooltip.SetSuperTooltip(m_btnMdxMode, new SuperTooltipInfo(NLS.GetString(554), "", NLS.GetString(555), null, null, eTooltipColor.Formula));
            // The tooltip header for m_axisBars is index 556, while its caption is 550. The title
            // and the short label come from different entries.
            m_superTooltip.SetSuperTooltip(m_axisBars, new SuperTooltipInfo(NLS.GetString(556), "", NLS.GetString(557), null, null, eTooltipColor.Formula));
        }

	}
}
