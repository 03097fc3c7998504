/*
 * Maps the running application's visual theme to a fixed set of toolbar and menu colors. Each
 * color role is a private three-element table holding one value per theme, and the
 * CurrentThemeIndex property picks the slot. Every public property reads the theme index afresh
 * and returns that table's entry, so a theme change shows up on the next read with no refresh call
 * or cached state. The class only hands out values and never draws anything itself. All members
 * are static, and the private constructor keeps instances from being created.
 */
namespace Infragistics.Win
{
    using System.Drawing;

    /// <summary>
    /// This class provides the Office2003 style colors for theming toolbars, based on the current XP theme.
    /// </summary>
    public class Office2003Colors
    {
        /// <summary>
        /// Every table in this class follows the same layout: slot 0 is the BLUE_THEME value, slot
        /// 1 is GREEN_THEME and slot 2 is SILVER_THEME. Each table has exactly three entries, so
        /// adding a theme means adding an entry to every table. Otherwise the matching property
        /// throws IndexOutOfRangeException once CurrentThemeIndex returns the new index.
        /// </summary>
        private static Color[] toolbarGradientLight = new Color[]
		{
			Color.FromArgb(220, 235, 254),
			Color.FromArgb(244, 247, 222),
			Color.FromArgb(243, 244, 250),
		};

        /// <summary>
        /// Pairs with toolbarGradientLight. When the index is 0, ToolbarGradientLight gives (220,
        /// 235, 254) and ToolbarGradientDark gives (129, 169, 226).
        /// </summary>
        private static Color[] toolbarGradientDark = new Color[]
		{
			Color.FromArgb(129, 169, 226),
			Color.FromArgb(183, 198, 145),
			Color.FromArgb(153, 151, 181),
		};

        /// <summary>
        /// Holds the same three values as dockAreaGradientLight, but as a separate array, so
        /// changing one table leaves the other as it is.
        /// </summary>
        private static System.Drawing.Color[] mainMenuBarGradientLight = new System.Drawing.Color[]
		{
			Color.FromArgb(195, 218, 249),
			Color.FromArgb(242, 240, 228),
			Color.FromArgb(243, 243, 247),
		};

        /// <summary>
        /// Matches dockAreaGradientDark entry for entry. As with the light pair, the two arrays are
        /// independent copies.
        /// </summary>
        private static System.Drawing.Color[] mainMenuBarGradientDark = new System.Drawing.Color[]
		{
			Color.FromArgb(158, 190, 245),
            Color.FromArgb(217, 217, 167),
			Color.FromArgb(215, 215, 229),
		};

        private static System.Drawing.Color[] dockAreaGradientLight = new System.Drawing.Color[]
		{
			Color.FromArgb(195, 218, 249),
			Color.FromArgb(242, 240, 228),
			Color.FromArgb(243, 243, 247),
		};

        private static System.Drawing.Color[] dockAreaGradientDark = new System.Drawing.Color[]
		{
			Color.FromArgb(158, 190, 245),
            Color.FromArgb(217, 217, 167),
			Color.FromArgb(215, 215, 229),
		};

        /// <summary>
        /// The quick-customize pair has no theme-invariant entries. All three slots differ, so
        /// QuickCustomizeGradientLight and QuickCustomizeGradientDark both follow the active theme.
        /// </summary>
        private static System.Drawing.Color[] quickCustomizeGradientLight = new System.Drawing.Color[]
		{
			Color.FromArgb(117, 166, 241),
			Color.FromArgb(176, 194, 140),
			Color.FromArgb(179, 178, 200),
		};

        private static System.Drawing.Color[] quickCustomizeGradientDark = new System.Drawing.Color[]
		{
			Color.FromArgb(6, 59, 150),
			Color.FromArgb(96, 119, 107),
			Color.FromArgb(118, 116, 146),
		};

        private static System.Drawing.Color[] popupMenuToolOpenGradientLight = new System.Drawing.Color[]
		{
			Color.FromArgb(227, 239, 255),
			Color.FromArgb(236, 240, 213),
			Color.FromArgb(232, 233, 241),
		};

        private static System.Drawing.Color[] popupMenuToolOpenGradientDark = new System.Drawing.Color[]
		{
			Color.FromArgb(147, 181, 231),
			Color.FromArgb(194, 206, 159),
			Color.FromArgb(186, 185, 205),
		};

        /// <summary>
        /// The expanded icon-area pair is separate from the plain menuIconArea pair below.
        /// MenuIconAreaExpandedGradient* and MenuIconAreaGradient* return different colors for the
        /// same theme.
        /// </summary>
        private static System.Drawing.Color[] menuIconAreaExpandedGradientLight = new System.Drawing.Color[]
		{
			Color.FromArgb(203, 221, 246),
			Color.FromArgb(230, 230, 209),
			Color.FromArgb(215, 215, 226),
		};

        private static System.Drawing.Color[] menuIconAreaExpandedGradientDark = new System.Drawing.Color[]
		{
			Color.FromArgb(121, 161, 220),
			Color.FromArgb(164, 180, 120),
			Color.FromArgb(128, 126, 158),
		};

        private static System.Drawing.Color[] menuIconAreaGradientLight = new System.Drawing.Color[]
		{
			Color.FromArgb(227, 239, 255),
			Color.FromArgb(255, 255, 237),
			Color.FromArgb(249, 249, 255),
		}; 

        private static System.Drawing.Color[] menuIconAreaGradientDark = new System.Drawing.Color[]
		{
			Color.FromArgb(135, 173, 228),
			Color.FromArgb(184, 199, 146),
			Color.FromArgb(159, 157, 185),
		};

        private static System.Drawing.Color[] menuExpandButtonGradientLight = new System.Drawing.Color[]
		{
			Color.FromArgb(227, 239, 254),
			Color.FromArgb(233, 237, 209),
			Color.FromArgb(232, 232, 241),
		};

        private static System.Drawing.Color[] menuExpandButtonGradientDark = new System.Drawing.Color[]
		{
			Color.FromArgb(129, 169, 226),
			Color.FromArgb(184, 198, 147),
			Color.FromArgb(176, 174, 197),
		};

        /// <summary>
        /// A single table with no light/dark partner, so MenuDroppedBackColor is one color per
        /// theme.
        /// </summary>
        private static System.Drawing.Color[] menuDroppedBackColor = new System.Drawing.Color[]
		{
			Color.FromArgb(246, 246, 246),
			Color.FromArgb(244, 244, 238),
			Color.FromArgb(253, 250, 255),
		};

        /// <summary>
        /// All three slots hold the same color, so HighlightPressedGradientLight returns the same
        /// value whatever the theme. The highlight, pressed, checkmark and quick-customize-open
        /// tables up to menuItemCheckmarkHighlight repeat this pattern. Giving one theme its own
        /// color only needs that slot changed.
        /// </summary>
        private static System.Drawing.Color[] highlightPressedGradientLight = new System.Drawing.Color[]
		{
			Color.FromArgb(255, 211, 142),
            Color.FromArgb(255, 211, 142),
            Color.FromArgb(255, 211, 142),
		};

        private static System.Drawing.Color[] highlightPressedGradientDark = new System.Drawing.Color[]
		{
			Color.FromArgb(254, 145, 78),
			Color.FromArgb(254, 145, 78),
            Color.FromArgb(254, 145, 78),
		};

        private static System.Drawing.Color[] highlightMouseDownGradientLight = new System.Drawing.Color[]
		{
			Color.FromArgb(255, 211, 142),
			Color.FromArgb(255, 211, 142),
            Color.FromArgb(255, 211, 142),
		};

        private static System.Drawing.Color[] highlightMouseDownGradientDark = new System.Drawing.Color[]
		{
			Color.FromArgb(254, 145, 78),
            Color.FromArgb(254, 145, 78),
            Color.FromArgb(254, 145, 78),
		};

        private static System.Drawing.Color[] highlightNotPressedGradientLight = new System.Drawing.Color[]
		{
			Color.FromArgb(255, 244, 204),
			Color.FromArgb(255, 244, 204),
            Color.FromArgb(255, 244, 204),
		};

        private static System.Drawing.Color[] highlightNotPressedGradientDark = new System.Drawing.Color[]
		{
			Color.FromArgb(255, 208, 145),
            Color.FromArgb(255, 208, 145),
            Color.FromArgb(255, 208, 145),
		};

        private static System.Drawing.Color[] highlightQuickCustomizeGradientLight = new System.Drawing.Color[]
		{
			Color.FromArgb(255, 248, 211),
			Color.FromArgb(255, 248, 211),
            Color.FromArgb(255, 248, 211),
		};

        private static System.Drawing.Color[] highlightQuickCustomizeGradientDark = new System.Drawing.Color[]
		{
			Color.FromArgb(255, 193, 118),
			Color.FromArgb(255, 193, 118),
            Color.FromArgb(255, 193, 118),
		};

        /// <summary>
        /// highlightQuickCustomizeFloating and highlightPopupMenuItem hold identical values but are
        /// separate arrays, so editing one leaves the other unchanged.
        /// </summary>
        private static System.Drawing.Color[] highlightQuickCustomizeFloating = new System.Drawing.Color[]
		{
			Color.FromArgb(255, 238, 194),
			Color.FromArgb(255, 238, 194),
            Color.FromArgb(255, 238, 194),
		};

        private static System.Drawing.Color[] highlightPopupMenuItem = new System.Drawing.Color[]
		{
			Color.FromArgb(255, 238, 194),
			Color.FromArgb(255, 238, 194),
            Color.FromArgb(255, 238, 194),
		};

        /// <summary>
        /// The pressed pair is distinct from the highlightPressed pair above. For every theme
        /// PressedGradientDark gives (255, 173, 85), while HighlightPressedGradientDark gives (254,
        /// 145, 78).
        /// </summary>
        private static System.Drawing.Color[] pressedGradientLight = new System.Drawing.Color[]
		{
			Color.FromArgb(255, 213, 140),
			Color.FromArgb(255, 213, 140),
            Color.FromArgb(255, 213, 140),
		};

        private static System.Drawing.Color[] pressedGradientDark = new System.Drawing.Color[]
		{
			Color.FromArgb(255, 173, 85),
			Color.FromArgb(255, 173, 85),
            Color.FromArgb(255, 173, 85),
        };

        /// <summary>
        /// The same color sits in every slot, and it matches menuItemCheckmarkHighlight, so
        /// AddRemoveHighlight ignores the theme.
        /// </summary>
        private static System.Drawing.Color[] addRemoveHighlight = new System.Drawing.Color[]
		{
			Color.FromArgb(254, 128, 62),
			Color.FromArgb(254, 128, 62),
            Color.FromArgb(254, 128, 62),
		};

        /// <summary>
        /// Holds the same values as quickCustomizeOpenFloating but is a separate array, so
        /// AddRemoveOpenHighlight and QuickCustomizeOpenFloating only stay equal while both tables
        /// are kept in step.
        /// </summary>
        private static System.Drawing.Color[] addRemoveOpenHighlight = new System.Drawing.Color[]
		{
			Color.FromArgb(203, 225, 252),
			Color.FromArgb(216, 227, 182),
			Color.FromArgb(214, 211, 231),
        };

        private static System.Drawing.Color[] toolbarUnderline = new System.Drawing.Color[]
		{
			Color.FromArgb(59, 97, 156),
			Color.FromArgb(96, 128, 88),
			Color.FromArgb(124, 124, 148),
        };

        private static System.Drawing.Color[] floatingToolbarCaption = new System.Drawing.Color[]
		{
			Color.FromArgb(42, 102, 201),
			Color.FromArgb(116, 134, 94),
			Color.FromArgb(122, 121, 153),
		};

        /// <summary>
        /// White in all three slots, so FloatingToolbarCaptionText does not vary with the theme,
        /// unlike floatingToolbarCaption.
        /// </summary>
        private static System.Drawing.Color[] floatingToolbarCaptionText = new System.Drawing.Color[]
		{
			Color.FromArgb(255, 255, 255),
			Color.FromArgb(255, 255, 255),
            Color.FromArgb(255, 255, 255),
		};

        /// <summary>
        /// For the blue slot, toolBorder is (0, 0, 128). The green and silver slots hold
        /// theme-specific values.
        /// </summary>
        private static System.Drawing.Color[] toolBorder = new System.Drawing.Color[]
		{
			Color.FromArgb(0, 0, 128),
			Color.FromArgb(63, 93, 56),
			Color.FromArgb(75, 75, 111),
		};

        private static System.Drawing.Color[] popupMenuBorder = new System.Drawing.Color[]
		{
			Color.FromArgb(0, 45, 150),
			Color.FromArgb(117, 141, 94),
			Color.FromArgb(124, 124, 148),
		};

        private static System.Drawing.Color[] grabHandleDarkSquare = new System.Drawing.Color[]
		{
			Color.FromArgb(39, 65, 118),
			Color.FromArgb(81, 94, 51),
			Color.FromArgb(84, 84, 117),
		};

        private static System.Drawing.Color[] separatorLight = new System.Drawing.Color[]
		{
			Color.FromArgb(241, 249, 255),
			Color.FromArgb(244, 247, 222),
			Color.FromArgb(255, 255, 255),
		};

        private static System.Drawing.Color[] separatorDark = new System.Drawing.Color[]
		{
			Color.FromArgb(106, 140, 203),
			Color.FromArgb(96, 128, 88),
			Color.FromArgb(110, 109, 143),
		};

        /// <summary>
        /// The corner shadow comes in three tables, Light, Medium and Dark, rather than a
        /// light/dark pair. Each is read through its own property.
        /// </summary>
        private static System.Drawing.Color[] toolbarCornerShadowLight = new System.Drawing.Color[]
		{
			Color.FromArgb(189, 213, 250),
			Color.FromArgb(229, 231, 192),
			Color.FromArgb(229, 229, 239),
		};

        private static System.Drawing.Color[] toolbarCornerShadowMedium = new System.Drawing.Color[]
		{
			Color.FromArgb(155, 190, 244),
			Color.FromArgb(214, 225, 184),
			Color.FromArgb(215, 214, 227),
        };

        private static System.Drawing.Color[] toolbarCornerShadowDark = new System.Drawing.Color[]
		{
			Color.FromArgb(62, 109, 185),
			Color.FromArgb(169, 180, 168),
			Color.FromArgb(181, 180, 197),
        };

        /// <summary>
        /// Theme-invariant like the highlight tables. Only quickCustomizeOpenFloating in this group
        /// varies by theme.
        /// </summary>
        private static System.Drawing.Color[] quickCustomizeOpenGradientLight = new System.Drawing.Color[]
		{
			Color.FromArgb(255, 217, 149),
			Color.FromArgb(255, 217, 149),
            Color.FromArgb(255, 217, 149),
		};

        private static System.Drawing.Color[] quickCustomizeOpenGradientDark = new System.Drawing.Color[]
		{
			Color.FromArgb(254, 149, 82),
            Color.FromArgb(254, 149, 82),
            Color.FromArgb(254, 149, 82),
		};

        private static System.Drawing.Color[] quickCustomizeOpenFloating = new System.Drawing.Color[]
		{
			Color.FromArgb(203, 225, 252),
			Color.FromArgb(216, 227, 182),
			Color.FromArgb(214, 211, 231),
        };

        /// <summary>
        /// The checkmark and its highlight are the same in every slot. The highlight value equals
        /// addRemoveHighlight.
        /// </summary>
        private static System.Drawing.Color[] menuItemCheckmark = new System.Drawing.Color[]
		{
			Color.FromArgb(255, 192, 111),
            Color.FromArgb(255, 192, 111),
            Color.FromArgb(255, 192, 111),
		};

        private static System.Drawing.Color[] menuItemCheckmarkHighlight = new System.Drawing.Color[]
		{
			Color.FromArgb(254, 128, 62),
			Color.FromArgb(254, 128, 62),
            Color.FromArgb(254, 128, 62),
		};

        /// <summary>
        /// tearawayStrip and floatingControlContainerToolbar are single theme-dependent tables with
        /// no light/dark partner.
        /// </summary>
        private static System.Drawing.Color[] tearawayStrip = new System.Drawing.Color[]
		{
			Color.FromArgb(169, 199, 240),
			Color.FromArgb(197, 212, 159),
			Color.FromArgb(192, 192, 211),
        };

        private static System.Drawing.Color[] floatingControlContainerToolbar = new System.Drawing.Color[]
		{
			Color.FromArgb(196, 219, 249),
			Color.FromArgb(209, 222, 173),
			Color.FromArgb(219, 218, 228),
		};

        /// <summary>
        /// These are the slot indexes into every table above, and they must stay in the range 0 to
        /// 2 to match the three entries each table holds. They are static readonly fields rather
        /// than const, so their values are set when the type is initialized.
        /// </summary>
        private static readonly int BLUE_THEME = 0;
        private static readonly int GREEN_THEME = 1;
        private static readonly int SILVER_THEME = 2;

        /// <summary>
        /// Computes the index on every call instead of storing it, so any public property reflects
        /// the XPThemes state at the moment it is read. Each property read repeats the same checks.
        /// </summary>
        private static int CurrentThemeIndex
        {
            get
            {
                // The conditions are evaluated left to right with short-circuit &&. The null test
                // on CurrentThemeName runs before Length is read, so a null name skips the switch
                // without throwing. An empty name also skips it and lands in the silver fallback.
                if ( XPThemes.IsAppThemed && XPThemes.AppControlsThemeThemed && XPThemes.CurrentThemeName != null && XPThemes.CurrentThemeName.Length > 0 )
                {
                    // A C# switch on a string compares ordinally and case-sensitively, so only
                    // exactly "HomeStead" or "Metallic" select the green or silver slot. A
                    // differently cased name, or any other non-empty name, takes the default
                    // branch and gives BLUE_THEME.
                    switch ( XPThemes.CurrentThemeName )
                    {
                        // Example: with both themed checks true and the name "HomeStead", the
                        // result is 1, and ToolBorder returns toolBorder[1], which is (63, 93,
                        // 56).
                        case "HomeStead":
                            return GREEN_THEME;
                        case "Metallic":
                            return SILVER_THEME;
                        // Any non-empty name that is neither "HomeStead" nor "Metallic" lands
                        // here, so blue is the fallback among themed cases.
                        default:
                            return BLUE_THEME;
                    }
                }

                // Reached when the app or its controls are not themed, or the name is null or
                // empty. The unthemed case therefore shares the silver slot with "Metallic". For
                // example, ToolBorder then returns (75, 75, 111).
                return SILVER_THEME;
            }
        }

        /// <summary>
        /// Every public property below follows this pattern: read CurrentThemeIndex, then index the
        /// same-named table. Color is a struct, so the caller gets a copy and cannot change the
        /// table through the returned value.
        /// </summary>
        public static Color AddRemoveHighlight
        {
            get
            {
                return addRemoveHighlight[CurrentThemeIndex];
            }
        }

        public static Color AddRemoveOpenHighlight
        {
            get
            {
                return addRemoveOpenHighlight[CurrentThemeIndex];
            }
        }

        /// <summary>
        /// Returns the same color as MainMenuBarGradientLight for every theme, because the two
        /// tables hold identical entries.
        /// </summary>
        public static Color DockAreaGradientLight
        {
            get
            {
                return dockAreaGradientLight[CurrentThemeIndex];
            }
        }

        /// <summary>
        /// Returns the same color as MainMenuBarGradientDark for every theme.
        /// </summary>
        public static Color DockAreaGradientDark
        {
            get
            {
                return dockAreaGradientDark[CurrentThemeIndex];
            }
        }

        public static Color FloatingControlContainerToolbar
        {
            get
            {
                return floatingControlContainerToolbar[CurrentThemeIndex];
            }
        }

        public static Color FloatingToolbarCaption
        {
            get
            {
                return floatingToolbarCaption[CurrentThemeIndex];
            }
        }

        public static Color FloatingToolbarCaptionText
        {
            get
            {
                return floatingToolbarCaptionText[CurrentThemeIndex];
            }
        }

        public static Color GrabHandleDarkSquare
        {
            get
            {
                return grabHandleDarkSquare[CurrentThemeIndex];
            }
        }

        /// <summary>
        /// The mouse-down and pressed highlight properties return identical colors. Their tables
        /// hold the same values in every slot.
        /// </summary>
        public static Color HighlightMouseDownGradientLight
        {
            get
            {
                return highlightMouseDownGradientLight[CurrentThemeIndex];
            }
        }

        public static Color HighlightMouseDownGradientDark
        {
            get
            {
                return highlightMouseDownGradientDark[CurrentThemeIndex];
            }
        }

        public static Color HighlightNotPressedGradientLight
        {
            get
            {
                return highlightNotPressedGradientLight[CurrentThemeIndex];
            }
        }

        public static Color HighlightNotPressedGradientDark
        {
            get
            {
                return highlightNotPressedGradientDark[CurrentThemeIndex];
            }
        }

        /// <summary>
        /// For every theme this returns the same color as HighlightQuickCustomizeFloating.
        /// </summary>
        public static Color HighlightPopupMenuItem
        {
            get
            {
                return highlightPopupMenuItem[CurrentThemeIndex];
            }
        }

        public static Color HighlightPressedGradientLight
        {
            get
            {
                return highlightPressedGradientLight[CurrentThemeIndex];
            }
        }

        public static Color HighlightPressedGradientDark
        {
            get
            {
                return highlightPressedGradientDark[CurrentThemeIndex];
            }
        }

        public static Color HighlightQuickCustomizeFloating
        {
            get
            {
                return highlightQuickCustomizeFloating[CurrentThemeIndex];
            }
        }

        public static Color HighlightQuickCustomizeGradientLight
        {
            get
            {
                return highlightQuickCustomizeGradientLight[CurrentThemeIndex];
            }
        }

        public static Color HighlightQuickCustomizeGradientDark
        {
            get
            {
                return highlightQuickCustomizeGradientDark[CurrentThemeIndex];
            }
        }

        public static Color MainMenuBarGradientLight
        {
            get
            {
                return mainMenuBarGradientLight[CurrentThemeIndex];
            }
        }

        public static Color MainMenuBarGradientDark
        {
            get
            {
                return mainMenuBarGradientDark[CurrentThemeIndex];
            }
        }

        public static Color MenuExpandButtonGradientLight
        {
            get
            {
                return menuExpandButtonGradientLight[CurrentThemeIndex];
            }
        }

        public static Color MenuExpandButtonGradientDark
        {
            get
            {
                return menuExpandButtonGradientDark[CurrentThemeIndex];
            }
        }

        /// <summary>
        /// Unlike MenuIconAreaExpandedGradientLight, this gives a different value per theme. For
        /// example, slot 1 here is (255, 255, 237) while the expanded table's slot 1 is (230, 230,
        /// 209).
        /// </summary>
        public static Color MenuIconAreaGradientLight
        {
            get
            {
                return menuIconAreaGradientLight[CurrentThemeIndex];
            }
        }

        public static Color MenuIconAreaGradientDark
        {
            get
            {
                return menuIconAreaGradientDark[CurrentThemeIndex];
            }
        }

        public static Color MenuIconAreaExpandedGradientLight
        {
            get
            {
                return menuIconAreaExpandedGradientLight[CurrentThemeIndex];
            }
        }

        public static Color MenuIconAreaExpandedGradientDark
        {
            get
            {
                return menuIconAreaExpandedGradientDark[CurrentThemeIndex];
            }
        }

        public static Color MenuItemCheckmark
        {
            get
            {
                return menuItemCheckmark[CurrentThemeIndex];
            }
        }

        public static Color MenuItemCheckmarkHighlight
        {
            get
            {
                return menuItemCheckmarkHighlight[CurrentThemeIndex];
            }
        }

        /// <summary>
        /// Only one value per theme. There is no light/dark split for the dropped menu background.
        /// </summary>
        public static Color MenuDroppedBackColor
        {
            get
            {
                return menuDroppedBackColor[CurrentThemeIndex];
            }
        }

        public static Color PopupMenuBorder
        {
            get
            {
                return popupMenuBorder[CurrentThemeIndex];
            }
        }

        public static Color PopupMenuToolOpenGradientLight
        {
            get
            {
                return popupMenuToolOpenGradientLight[CurrentThemeIndex];
            }
        }

        public static Color PopupMenuToolOpenGradientDark
        {
            get
            {
                return popupMenuToolOpenGradientDark[CurrentThemeIndex];
            }
        }

        public static Color PressedGradientLight
        {
            get
            {
                return pressedGradientLight[CurrentThemeIndex];
            }
        }

        public static Color PressedGradientDark
        {
            get
            {
                return pressedGradientDark[CurrentThemeIndex];
            }
        }

        public static Color QuickCustomizeGradientLight
        {
            get
            {
                return quickCustomizeGradientLight[CurrentThemeIndex];
            }
        }

        public static Color QuickCustomizeGradientDark
        {
            get
            {
                return quickCustomizeGradientDark[CurrentThemeIndex];
            }
        }

        /// <summary>
        /// Theme-invariant: every theme index yields (255, 217, 149).
        /// </summary>
        public static Color QuickCustomizeOpenGradientLight
        {
            get
            {
                return quickCustomizeOpenGradientLight[CurrentThemeIndex];
            }
        }

        public static Color QuickCustomizeOpenGradientDark
        {
            get
            {
                return quickCustomizeOpenGradientDark[CurrentThemeIndex];
            }
        }

        /// <summary>
        /// Theme-dependent, unlike the other two QuickCustomizeOpen properties. Its values equal
        /// AddRemoveOpenHighlight.
        /// </summary>
        public static Color QuickCustomizeOpenFloating
        {
            get
            {
                return quickCustomizeOpenFloating[CurrentThemeIndex];
            }
        }

        public static Color SeparatorLight
        {
            get
            {
                return separatorLight[CurrentThemeIndex];
            }
        }

        public static Color SeparatorDark
        {
            get
            {
                return separatorDark[CurrentThemeIndex];
            }
        }

        public static Color TearawayStrip
        {
            get
            {
                return tearawayStrip[CurrentThemeIndex];
            }
        }

        /// <summary>
        /// The three corner-shadow properties read separate tables with the same index. For the
        /// blue theme they give (62, 109, 185), (189, 213, 250) and (155, 190, 244) for Dark, Light
        /// and Medium.
        /// </summary>
        public static Color ToolbarCornerShadowDark
        {
            get
            {
                return toolbarCornerShadowDark[CurrentThemeIndex];
            }
        }

        public static Color ToolbarCornerShadowLight
        {
            get
            {
                return toolbarCornerShadowLight[CurrentThemeIndex];
            }
        }

        public static Color ToolbarCornerShadowMedium
        {
            get
            {
                return toolbarCornerShadowMedium[CurrentThemeIndex];
            }
        }

        /// <summary>
        /// Example: with the app unthemed, CurrentThemeIndex is 2, so this returns
        /// toolbarGradientLight[2], which is (243, 244, 250).
        /// </summary>
        public static Color ToolbarGradientLight
        {
            get
            {
                return toolbarGradientLight[CurrentThemeIndex];
            }
        }

        public static Color ToolbarGradientDark
        {
            get
            {
                return toolbarGradientDark[CurrentThemeIndex];
            }
        }

        public static Color ToolbarUnderline
        {
            get
            {
                return toolbarUnderline[CurrentThemeIndex];
            }
        }

        /// <summary>
        /// Example: for a themed app with a name other than "HomeStead" or "Metallic", this returns
        /// toolBorder[0], which is (0, 0, 128).
        /// </summary>
        public static Color ToolBorder
        {
            get
            {
                return toolBorder[CurrentThemeIndex];
            }
        }

        /// <summary>
        /// Being private, this constructor blocks `new Office2003Colors()` from outside the class.
        /// Callers use the static properties directly.
        /// </summary>
        private Office2003Colors()
        {
        }
    }
}
