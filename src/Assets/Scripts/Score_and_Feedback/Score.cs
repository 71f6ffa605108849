/*
 * Stores the result of one game as an array of dictionaries, one per result tab, each mapping
 * element names to 1 for right, 0 for wrong and -1 for not counted, and turns them into
 * percentages. Callers write elements through SetElement or straight into phaseScores, then call
 * CalculateTotals, which adds a TotalTabScore to every tab and sets TotalGameScore. GetElementDesc
 * turns an element into a label, falling back on AddSpaces for names it has no fixed text for.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Assets.Scripts
{
    /// <summary>
    /// class for holding the score of a game: [0] the gear, [1] the placement, [2..] a phase each.
    /// An element is 1 where right, 0 where wrong and -1 where it does not count
    /// </summary>
    public class Score
    {
        /// <summary>
        /// The first sixteen names match UserGear's names one for one, which UserInfo.GetScore
        /// needs because it converts gear into elements by parsing the name.
        /// </summary>
        public enum ElementNames
        {
            ProtectGloves,
            RubberGloves,
            ThyroidShield,
            Skirt,
            ProtectCap,
            Helmet,
            GasMask,
            Boots,
            PersonalDosimeter,
            BigDosimeter,
            LeadApron,
            HazmatSuit,
            CookingApron,
            GonadShield,
            ProtectEyewear,
            SunGlasses,
            AvatarPlacement,
            TableShieldPlacement,
            CielingShieldPlacement,
            Roadmap,
            CommPrompts,
            RAO,
            Caud,
            Zoom,
            Collimation,
            Quality,
            SID,
            BedHeight,
            TotalTabScore
        }

        /// <summary>
        /// Indexed by tab; only keys present in a tab's dictionary are counted, so an element never
        /// written to a tab is neither right nor wrong there.
        /// </summary>
        public Dictionary<ElementNames, float>[] phaseScores;
        public float TotalGameScore;

        public Score(int numOfPhases)
        {
            // Two tabs more than there are phases: index 0 holds the gear and index 1 the
            // placements, so with 3 phases the array has 5 tabs and phase p sits at index p + 1.
            phaseScores = new Dictionary<ElementNames, float>[numOfPhases + 2];
            for (int i = 0; i < phaseScores.Length; i++)
            {
                phaseScores[i] = new Dictionary<ElementNames, float>();
            }
        }

        public void SetElement(int tab, ElementNames element, bool isCorrect)
        {
            // Writes only 1 or 0, so a -1 has to go straight into phaseScores, as
            // UserInfo.GetScore does for gear. A tab outside 0 to numOfPhases + 1 throws
            // IndexOutOfRangeException, and a repeated call overwrites the earlier value.
            phaseScores[tab][element] = isCorrect ? 1 : 0;
        }

        // each tab's total is the share in whole percents of its counted elements that are right, the game's the mean of the tabs,
        // both rounded up as the result screen shows them
        public void CalculateTotals()
        {
            float sum = 0;
            foreach (Dictionary<ElementNames, float> tab in phaseScores)
            {
                int counted = 0;
                int correct = 0;
                foreach (KeyValuePair<ElementNames, float> element in tab)
                {
                    // TotalTabScore is skipped so that a second call does not count the previous
                    // total as an element; -1 entries are skipped, and any value other than 1
                    // counts as wrong.
                    if (element.Key != ElementNames.TotalTabScore && element.Value != -1)
                    {
                        counted++;
                        if (element.Value == 1)
                        {
                            correct++;
                        }
                    }
                }
                // Example: 7 right out of 9 counted gives 700 / 9 = 77.8, rounded up to 78; a tab
                // with no counted elements, such as one holding only -1 values, scores 100.
                tab[ElementNames.TotalTabScore] = counted == 0 ? 100 : (float)Math.Ceiling(correct * 100f / counted);
                sum += tab[ElementNames.TotalTabScore];
            }
            // Every tab weighs the same whatever its element count: totals of 100, 78 and 55 give
            // 233 / 3 = 77.7, which rounds up to 78.
            TotalGameScore = (float)Math.Ceiling(sum / phaseScores.Length);
        }

        /// <summary>
        /// Returns the tab count, which is two more than the numOfPhases given to the constructor.
        /// </summary>
        public int GetNumOfPhases()
        {
            return phaseScores.Length;
        }

        /// <summary>
        /// Inserts a space before each capital letter except the first character and one that
        /// follows a space. "ProtectGloves" becomes "Protect Gloves", but "RAO" becomes "R A O",
        /// which is why GetElementDesc gives fixed labels for such names. An empty string gives an
        /// empty string.
        /// </summary>
        public static string AddSpaces(string name)
        {
            StringBuilder output = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i]) && name[i - 1] != ' ')
                {
                    output.Append(' ');
                }
                output.Append(name[i]);
            }
            return output.ToString();
        }

        public string GetElementDesc(int tab, ElementNames element)
        {
            // The gear tab shows the raw enum name, with no spaces, such as "ThyroidShield".
            if (tab == 0)
            {
                return element.ToString();
            }
            switch (element)
            {
                case ElementNames.AvatarPlacement:
                    return "Avatar placement";
                case ElementNames.TableShieldPlacement:
                    return "Table shield placement";
                case ElementNames.CielingShieldPlacement:
                    return "Ceiling shield placement";
                case ElementNames.Roadmap:
                    return "Roadmap";
                case ElementNames.CommPrompts:
                    return "Communication prompts";
                case ElementNames.RAO:
                    return "LAO/RAO angle";
                case ElementNames.Caud:
                    return "CRAN/CAUD angle";
                case ElementNames.Zoom:
                    return "Zoom";
                case ElementNames.Collimation:
                    return "Collimation";
                case ElementNames.Quality:
                    return "Image quality";
                case ElementNames.SID:
                    return "SID";
                case ElementNames.BedHeight:
                    return "Bed height";
                case ElementNames.TotalTabScore:
                    return "Total";
            }
            // Names with no case above, such as gear elements asked for with a tab other than 0,
            // get spaces: "GonadShield" gives "Gonad Shield".
            return AddSpaces(element.ToString());
        }
    }
}
