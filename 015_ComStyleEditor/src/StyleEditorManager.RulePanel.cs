/*
 * Turns one style string into the markup of a multi-section editing panel, and takes each rule it
 * reads out of a second copy of the style that belongs to the caller. GetRulePanel handles every
 * group in the same pattern: read raw values from the unchanged style with
 * styleReader.SecondClear, pass a text built from each raw value to RemoveDeclaration and store
 * the result back in remainingStyle, normalise the value, then append fixed fragments and either
 * input fields or option lists. Each fixed fragment, key and format string comes from an f.ba call
 * with a numeric argument. Wherever a value read from the style is written into the markup, it
 * first goes through WebUtility.HtmlEncode.
 */
using System;
using System.Net;
using System.Text;
using Any.Com;
using Any.Engine;
using Any.IO;

namespace Com_StyleEditor {
    public partial class StyleEditorManager : IWebStageTopbar, IWebStageToolbar, IPlugin, ILang, IRights {
        /// <summary>
        /// Builds the style editor panel markup section by section. When parseStyle is true, each
        /// rule is read from style with styleReader, and remainingStyle is reassigned from RemoveDeclaration using
        /// text built from that rule's raw value. When parseStyle is false, every field stays
        /// empty, no option is marked from parsed values, and remainingStyle is returned unchanged.
        /// Sections are appended in a fixed order: sizes, text, layout, a single value, extra
        /// choices, outer spacing, inner spacing, then edges. The client side markup depends on
        /// that order, so keep it.
        /// </summary>
        private string GetRulePanel(bool parseStyle, string style, ref string remainingStyle, TempClear styleReader) {
            // The single buffer every section appends to, in the order the code runs. It is turned
            // into the return value only at the very end, so a section can't be built separately
            // and inserted later without changing this flow.
            StringBuilder html = new StringBuilder();

            // All four size fields start empty. When parseStyle is false, the inputs render empty
            // and the units stay empty, so the unit comparisons below match nothing and no unit
            // option is marked.
            string firstSize = string.Empty;
            string firstSizeUnit = string.Empty;
            string secondSize = string.Empty;
            string secondSizeUnit = string.Empty;

            // Values are always read from style, which is never changed here, while the removals
            // go to remainingStyle. A read therefore never depends on which declarations earlier
            // steps have already taken out.
            if (parseStyle) {
                // The raw value is kept as returned, unit text included, because the removal text
                // must be built from it before anything is stripped.
                firstSize = styleReader.SecondClear(style, f.ba(-1032550309)).ToString();
                // The unit is chosen by a substring search. If the raw value contains the
                // -1032540613 token, that token becomes the unit. Otherwise the unit falls back to
                // the -1032540210 token, and this also happens when the value is empty, so a
                // parsed but missing size still has a unit.
                firstSizeUnit = -1 == firstSize.IndexOf(f.ba(-1032540613)) ? f.ba(-1032540210) : f.ba(-1032540613);
                // The removal text is built from the raw value before the unit tokens are
                // stripped. If the strip moved above this call, the text handed to RemoveDeclaration would no
                // longer match what was read from the style.
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032522767) + firstSize + f.ba(-1032522868));
                // Both unit tokens are removed and the rest is trimmed, so the input shows only
                // the bare number. For example, a raw value of 12 followed by the -1032540613
                // token sets the unit to that token, and the field ends up as 12.
                firstSize = firstSize.Replace(f.ba(-1032540613), string.Empty).Replace(f.ba(-1032540210), string.Empty).Trim();

                // The second size is read with its own key but follows the same rules as the
                // first.
                secondSize = styleReader.SecondClear(style, f.ba(-1032550276)).ToString();
                // Here the removal comes before the unit test. This order is harmless because both
                // read the untouched secondSize. Only the strip on the next lines has to come
                // after both of them.
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032522876) + secondSize + f.ba(-1032522868));
                // The fallback works as for the first size: the -1032540613 token wins only if it
                // is present, and otherwise the -1032540210 token is used.
                secondSizeUnit = -1 == secondSize.IndexOf(f.ba(-1032540613)) ? f.ba(-1032540210) : f.ba(-1032540613);
                // The strip comes after both the removal and the unit test. Moving it earlier
                // would change the removal text and hide the unit token from the test.
                secondSize = secondSize.Replace(f.ba(-1032540613), string.Empty).Replace(f.ba(-1032540210), string.Empty).Trim();
            }

            // Every section except the last opens with this same fragment. The edge section uses a
            // different opening fragment.
            html.Append(f.ba(-1032522858));
            html.Append(f.ba(-1032522933));
            html.Append(f.ba(-1032524891));
            html.Append(f.ba(-1032522952));

            // The value is HTML-encoded before it goes into the format, so characters from the
            // style text can't break the surrounding markup.
            html.Append(string.Format(f.ba(-1032523583), WebUtility.HtmlEncode(firstSize)));
            html.Append(f.ba(-1032523350));
            // The fragment from f.ba(-1032522046) is inserted into an option only when that
            // option's token equals the parsed unit. Otherwise an empty string is inserted. After
            // parsing, exactly one of these two options matches; without parsing, neither does.
            html.Append(string.Format(f.ba(-1032523403), f.ba(-1032540210) == firstSizeUnit ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032522031), f.ba(-1032540613) == firstSizeUnit ? f.ba(-1032522046) : string.Empty));
            // This fragment closes every option list in the method. Each list opened by a fixed
            // fragment is ended by it.
            html.Append(f.ba(-1032522066));

            // The second size row repeats the first row's pattern with its own label and input
            // formats, and uses the same pair of unit option formats.
            html.Append(f.ba(-1032522050));
            html.Append(string.Format(f.ba(-1032522121), WebUtility.HtmlEncode(secondSize)));
            html.Append(f.ba(-1032522529));
            html.Append(string.Format(f.ba(-1032523403), f.ba(-1032540210) == secondSizeUnit ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032522031), f.ba(-1032540613) == secondSizeUnit ? f.ba(-1032522046) : string.Empty));
            html.Append(f.ba(-1032522066));
            // Two closing fragments end this section. The number of repeated closers differs
            // between sections and is part of the fixed markup sequence, so add or remove them
            // only together with the matching opening fragments.
            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032543994));

            // These defaults work the same way as the first pair: when nothing is parsed, the
            // fields are empty and no unit is marked.
            string thirdSize = string.Empty;
            string thirdSizeUnit = string.Empty;
            string fourthSize = string.Empty;
            string fourthSizeUnit = string.Empty;

            if (parseStyle) {
                thirdSize = styleReader.SecondClear(style, f.ba(-1032550357)).ToString();
                // Same rule as the first size: the -1032540613 token is used if present, otherwise
                // the -1032540210 token.
                thirdSizeUnit = -1 == thirdSize.IndexOf(f.ba(-1032540613)) ? f.ba(-1032540210) : f.ba(-1032540613);
                // The removal text again wraps the raw value with unit text intact, between a
                // prefix for this key and the shared closing fragment from f.ba(-1032522868).
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032522567) + thirdSize + f.ba(-1032522868));
                thirdSize = thirdSize.Replace(f.ba(-1032540613), string.Empty).Replace(f.ba(-1032540210), string.Empty).Trim();

                // The fourth size accepts a third unit token, -1032540206, which the other sizes
                // don't test for.
                fourthSize = styleReader.SecondClear(style, f.ba(-1032545342)).ToString();
                // This nested ternary checks the -1032540206 token first, then the -1032540210
                // token, and falls back to -1032540613. For example, a raw value containing only
                // the -1032540210 token gives that token, and a raw value with neither gives
                // -1032540613.
                fourthSizeUnit = -1 == fourthSize.IndexOf(f.ba(-1032540206)) ? -1 == fourthSize.IndexOf(f.ba(-1032540210)) ? f.ba(-1032540613) : f.ba(-1032540210) : f.ba(-1032540206);
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032522674) + fourthSize + f.ba(-1032522868));
                // All three unit tokens are stripped, whichever one was found, so the field holds
                // only what remains after trimming.
                fourthSize = fourthSize.Replace(f.ba(-1032540206), string.Empty).Replace(f.ba(-1032540613), string.Empty).Replace(f.ba(-1032540210), string.Empty).Trim();
            }

            html.Append(f.ba(-1032522858));
            html.Append(f.ba(-1032522669));
            html.Append(f.ba(-1032524891));
            html.Append(f.ba(-1032522304));

            html.Append(string.Format(f.ba(-1032522263), WebUtility.HtmlEncode(thirdSize)));
            // This row lists its two unit options in the opposite order to the first section,
            // -1032522031 before -1032523403. The option formats are the same ones, so only the
            // display order differs.
            html.Append(f.ba(-1032533316));
            html.Append(string.Format(f.ba(-1032522031), f.ba(-1032540613) == thirdSizeUnit ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032523403), f.ba(-1032540210) == thirdSizeUnit ? f.ba(-1032522046) : string.Empty));
            html.Append(f.ba(-1032522066));

            html.Append(f.ba(-1032533486));
            // The fourth size is encoded into its own input format, which is different from the
            // formats the other three sizes use.
            html.Append(string.Format(f.ba(-1032533013), WebUtility.HtmlEncode(fourthSize)));
            html.Append(f.ba(-1032533840));
            // The fourth row offers options only for the -1032540210 and -1032540206 tokens. When
            // neither token was found, the unit falls back to -1032540613, which matches neither
            // option here, so no unit is marked.
            html.Append(string.Format(f.ba(-1032523403), f.ba(-1032540210) == fourthSizeUnit ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032533994), f.ba(-1032540206) == fourthSizeUnit ? f.ba(-1032522046) : string.Empty));
            html.Append(f.ba(-1032522066));
            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032543994));

            // The three text values start empty, so without parsing the first option of each list
            // is the one marked.
            string textChoice1 = string.Empty;
            string textChoice2 = string.Empty;
            string textValue = string.Empty;

            if (parseStyle) {
                // The value is lowercased before it goes into the removal text, so
                // RemoveDeclaration receives the lowercased form rather than the text as it is
                // written in style.
                textChoice1 = styleReader.SecondClear(style, f.ba(-1032548516)).ToString().ToLower();
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032533555) + textChoice1 + f.ba(-1032522868));

                textChoice2 = styleReader.SecondClear(style, f.ba(-1032548923)).ToString().ToLower();
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032533550) + textChoice2 + f.ba(-1032522868));

                // textValue is also lowercased, even though it is later shown in a plain input
                // rather than compared with fixed options.
                textValue = styleReader.SecondClear(style, f.ba(-1032548960)).ToString().ToLower();
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032533535) + textValue + f.ba(-1032522868));
            }

            html.Append(f.ba(-1032522858));
            html.Append(f.ba(-1032533508));
            html.Append(f.ba(-1032524891));
            html.Append(f.ba(-1032533663));

            // The option list is one string holding the known values, each followed by the
            // separator from f.ba(-1032525250). The membership test below is a substring search in
            // this string.
            string textChoice1Options = f.ba(-1032533750);
            // Both sides are lowercased here, so the test does not depend on case. It passes when
            // the value followed by the separator appears anywhere in the list. If it fails, the
            // else branch renders a free-text input, so a value that isn't listed is still shown
            // and can be edited rather than dropped.
            if (-1 != textChoice1Options.ToLower().IndexOf(textChoice1.ToLower() + f.ba(-1032525250))) {
                html.Append(f.ba(-1032532417));
                // The first option, built from the shared format f.ba(-1032532066), is marked only
                // when the value is empty. Every select in this method starts with this same empty
                // option.
                html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(textChoice1) ? f.ba(-1032522046) : string.Empty));
                // Each later option is marked by exact string equality with its own constant, so
                // at most one of them can match a given value.
                html.Append(string.Format(f.ba(-1032532047), f.ba(-1032548510) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032532222), f.ba(-1032532759) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032532752), f.ba(-1032548550) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032532925), f.ba(-1032548483) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032532976), f.ba(-1032532543) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032532515), f.ba(-1032532601) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032532587), f.ba(-1032532646) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032532652), f.ba(-1032548553) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032532703), f.ba(-1032549172) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032535416), f.ba(-1032549134) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032535483), f.ba(-1032549233) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032535534), f.ba(-1032549244) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032535069), f.ba(-1032535152) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032535134), f.ba(-1032535215) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032535188), f.ba(-1032535277) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032535250), f.ba(-1032535843) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032535832), f.ba(-1032535905) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032535894), f.ba(-1032535975) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032535980), f.ba(-1032536059) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032536047), f.ba(-1032535592) == textChoice1 ? f.ba(-1032522046) : string.Empty));
                html.Append(f.ba(-1032522066));
            } else {
                // Fallback when the value is not in the list. The encoded value goes into an input
                // format instead of an option list, so the markup for this row takes a different
                // shape.
                html.Append(string.Format(f.ba(-1032535582), WebUtility.HtmlEncode(textChoice1)));
            }
            html.Append(f.ba(-1032543994));

            // This starts the next row of the same section, which holds the second text choice.
            html.Append(f.ba(-1032524891));
            html.Append(f.ba(-1032534434));

            // The second list has its own option string but is searched with the same separator
            // rule as the first.
            string textChoice2Options = f.ba(-1032534505);
            // Unlike the first list, this test does not lowercase the option string, so it matches
            // case as the list is written. textChoice2 is already lowercased when it is parsed.
            if (textChoice2Options.IndexOf(textChoice2 + f.ba(-1032525250)) != -1) {
                html.Append(f.ba(-1032534099));
                // When textChoice2 is empty, the first option is marked here just as in the first
                // list.
                html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(textChoice2) ? f.ba(-1032522046) : string.Empty));
                // From here on, each option of the second list pairs a format with a constant and
                // is marked when the constant equals textChoice2.
                html.Append(string.Format(f.ba(-1032534258), f.ba(-1032534213) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032534223), f.ba(-1032534802) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032534812), f.ba(-1032534895) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032534865), f.ba(-1032534972) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032534958), f.ba(-1032535027) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032535014), f.ba(-1032534987) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032534590), f.ba(-1032534531) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032534646), f.ba(-1032534619) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032534606), f.ba(-1032534675) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032534662), f.ba(-1032534763) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032534750), f.ba(-1032529187) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032529174), f.ba(-1032529275) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032529262), f.ba(-1032529331) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032529318), f.ba(-1032529291) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032529406), f.ba(-1032529347) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032528950), f.ba(-1032528923) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032528910), f.ba(-1032528979) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032528966), f.ba(-1032529067) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032529054), f.ba(-1032529123) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032529110), f.ba(-1032529723) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032529710), f.ba(-1032529779) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032529766), f.ba(-1032529739) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032529854), f.ba(-1032529795) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032529910), f.ba(-1032529883) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032529870), f.ba(-1032529427) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032529414), f.ba(-1032529515) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032529502), f.ba(-1032529571) == textChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(f.ba(-1032522066));
            } else {
                // An unlisted second choice falls back to an encoded input with its own format,
                // the same way as the first list.
                html.Append(string.Format(f.ba(-1032529558), WebUtility.HtmlEncode(textChoice2)));
            }
            html.Append(f.ba(-1032543994));

            // The text value row has no option list or membership test. The value is always
            // written, encoded, into a plain input.
            html.Append(f.ba(-1032524891));
            html.Append(f.ba(-1032527923));
            html.Append(f.ba(-1032543994));
            html.Append(string.Format(f.ba(-1032527994), WebUtility.HtmlEncode(textValue)));
            html.Append(f.ba(-1032543994));

            // The three block choices start empty. Without parsing, each select marks only its
            // empty first option.
            string blockChoice1 = string.Empty;
            string blockChoice2 = string.Empty;
            string blockChoice3 = string.Empty;

            if (parseStyle) {
                // Like the text values, block choices are lowercased before the removal text is
                // built.
                blockChoice1 = styleReader.SecondClear(style, f.ba(-1032546207)).ToString().ToLower();
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032528714) + blockChoice1 + f.ba(-1032522868));

                blockChoice2 = styleReader.SecondClear(style, f.ba(-1032545407)).ToString().ToLower();
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032528828) + blockChoice2 + f.ba(-1032522868));

                blockChoice3 = styleReader.SecondClear(style, f.ba(-1032546050)).ToString().ToLower();
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032528787) + blockChoice3 + f.ba(-1032522868));
            }

            html.Append(f.ba(-1032522858));
            html.Append(f.ba(-1032528782));
            html.Append(f.ba(-1032524891));
            html.Append(f.ba(-1032528847));

            // The first block select has no membership test. A parsed value that matches none of
            // the constants leaves every option unmarked, the empty one included, because that one
            // is marked only for an empty value.
            html.Append(f.ba(-1032528422));
            html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(blockChoice1) ? f.ba(-1032522046) : string.Empty));
            // The format f.ba(-1032528454) and the constant f.ba(-1032546164) are used again in
            // the third block list below. Changing either one affects both selects.
            html.Append(string.Format(f.ba(-1032528454), f.ba(-1032546164) == blockChoice1 ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032528625), f.ba(-1032546192) == blockChoice1 ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032531236), f.ba(-1032546301) == blockChoice1 ? f.ba(-1032522046) : string.Empty));
            html.Append(f.ba(-1032522066));

            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032524891));
            html.Append(f.ba(-1032531315));
            html.Append(f.ba(-1032531386));
            // The second block select also has no membership test, so an unknown value leaves all
            // of its options unmarked.
            html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(blockChoice2) ? f.ba(-1032522046) : string.Empty));
            // The constant f.ba(-1032552189) is also compared in the second extra choice further
            // down.
            html.Append(string.Format(f.ba(-1032531399), f.ba(-1032552189) == blockChoice2 ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032531064), f.ba(-1032545365) == blockChoice2 ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032531115), f.ba(-1032545349) == blockChoice2 ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032531140), f.ba(-1032545356) == blockChoice2 ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032531793), f.ba(-1032545453) == blockChoice2 ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032531954), f.ba(-1032545440) == blockChoice2 ? f.ba(-1032522046) : string.Empty));
            html.Append(f.ba(-1032522066));

            // Only the third block choice goes through a membership test before its select is
            // rendered.
            string blockChoice3Options = f.ba(-1032531905);

            html.Append(f.ba(-1032531508));
            // The test appends the shared separator to the value and searches this list's own
            // option string for the result.
            if (-1 != blockChoice3Options.IndexOf(blockChoice3 + f.ba(-1032525250))) {
                html.Append(f.ba(-1032531579));
                html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(blockChoice3) ? f.ba(-1032522046) : string.Empty));
                // This option repeats the format and constant from the first block select, so one
                // value can mark matching entries in both lists.
                html.Append(string.Format(f.ba(-1032528454), f.ba(-1032546164) == blockChoice3 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032531612), f.ba(-1032546145) == blockChoice3 ? f.ba(-1032522046) : string.Empty));
                html.Append(f.ba(-1032522066));
            } else {
                // An unlisted third block value is kept visible in an encoded input instead of the
                // select.
                html.Append(string.Format(f.ba(-1032531659), WebUtility.HtmlEncode(blockChoice3)));
            }
            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032543994));

            // The line values start empty, so without parsing the selects mark only their empty
            // option and lineText renders empty.
            string lineChoice1 = string.Empty;
            string lineChoice2 = string.Empty;
            string lineText = string.Empty;

            if (parseStyle) {
                // The first line choice is lowercased and removed from the copy just like the
                // values in the earlier groups.
                lineChoice1 = styleReader.SecondClear(style, f.ba(-1032548860)).ToString().ToLower();
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032530014) + lineChoice1 + f.ba(-1032522868));

                lineChoice2 = styleReader.SecondClear(style, f.ba(-1032550106)).ToString().ToLower();
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032530103) + lineChoice2 + f.ba(-1032522868));

                // lineText is read and removed like the choices, but later it is only written into
                // an input.
                lineText = styleReader.SecondClear(style, f.ba(-1032549927)).ToString().ToLower();
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032530090) + lineText + f.ba(-1032522868));
            }

            html.Append(f.ba(-1032522858));
            html.Append(f.ba(-1032530050));
            html.Append(f.ba(-1032524891));
            html.Append(f.ba(-1032530717));

            // The first line select has no membership test, so an unknown value leaves every one
            // of its options unmarked.
            html.Append(f.ba(-1032530700));
            html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(lineChoice1) ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032530835), f.ba(-1032548820) == lineChoice1 ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032530892), f.ba(-1032548804) == lineChoice1 ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032530531), f.ba(-1032548403) == lineChoice1 ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032530586), f.ba(-1032548386) == lineChoice1 ? f.ba(-1032522046) : string.Empty));
            html.Append(f.ba(-1032522066));

            html.Append(f.ba(-1032574261));
            // The second line choice is tested against its option string first. If the value isn't
            // in the list, it is shown in an input instead.
            string lineChoice2Options = f.ba(-1032574324);
            if (lineChoice2Options.IndexOf(lineChoice2 + f.ba(-1032525250)) != -1) {
                html.Append(f.ba(-1032574314));
                html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(lineChoice2) ? f.ba(-1032522046) : string.Empty));
                // The constants f.ba(-1032548660) and f.ba(-1032548647) are compared again in the
                // first extra choice, so these two selects share those two values.
                html.Append(string.Format(f.ba(-1032574451), f.ba(-1032548660) == lineChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032573986), f.ba(-1032548647) == lineChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032574035), f.ba(-1032548651) == lineChoice2 ? f.ba(-1032522046) : string.Empty));
                html.Append(f.ba(-1032522066));
            } else {
                // An unlisted second line choice is written, encoded, into its own input format.
                html.Append(string.Format(f.ba(-1032574088), WebUtility.HtmlEncode(lineChoice2)));
            }
            html.Append(f.ba(-1032543994));

            // lineText is always written into a plain encoded input, without any list check.
            html.Append(f.ba(-1032524891));
            html.Append(f.ba(-1032574508));
            html.Append(f.ba(-1032543994));
            html.Append(string.Format(f.ba(-1032574559), WebUtility.HtmlEncode(lineText)));
            html.Append(f.ba(-1032543994));

            // The single value starts empty, so without parsing its input is empty.
            string singleValue = string.Empty;

            if (parseStyle) {
                // The value is lowercased and read from style with its own key.
                singleValue = styleReader.SecondClear(style, f.ba(-1032549956)).ToString().ToLower();
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032573342) + singleValue + f.ba(-1032522868));
                // Two tokens, f.ba(-1032573430) and f.ba(-1032573434), are stripped only after the
                // removal call. Like the sizes, the removal text keeps them and the input does
                // not.
                singleValue = singleValue.Replace(f.ba(-1032573430), string.Empty).Replace(f.ba(-1032573434), string.Empty);
            }

            html.Append(f.ba(-1032522858));
            // This section uses f.ba(-1032528782) as its second fragment instead of a
            // section-specific one. The block section and the side blocks use the same fragment.
            html.Append(f.ba(-1032528782));
            html.Append(f.ba(-1032524891));
            html.Append(f.ba(-1032573411));

            // The encoded single value fills the input, and the marker fragment follows on the
            // next line.
            html.Append(string.Format(f.ba(-1032573402), WebUtility.HtmlEncode(singleValue)));
            // The output of GetRightMarker() is inserted between two fixed fragments without encoding, so the
            // caller is responsible for what GetRightMarker() returns.
            html.Append(f.ba(-1032573794) + GetRightMarker() + f.ba(-1032573883));
            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032543994));

            // The three extra choices start empty and each renders as a select without a
            // membership test.
            string extraChoice1 = string.Empty;
            string extraChoice2 = string.Empty;
            string extraChoice3 = string.Empty;

            if (parseStyle) {
                // Each extra choice is read, lowercased, and removed from the copy before the next
                // one is read.
                extraChoice1 = styleReader.SecondClear(style, f.ba(-1032545813)).ToString().ToLower();
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032573599) + extraChoice1 + f.ba(-1032522868));

                extraChoice2 = styleReader.SecondClear(style, f.ba(-1032545944)).ToString().ToLower();
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032573577) + extraChoice2 + f.ba(-1032522868));

                extraChoice3 = styleReader.SecondClear(style, f.ba(-1032544574)).ToString().ToLower();
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032573696) + extraChoice3 + f.ba(-1032522868));
            }

            html.Append(f.ba(-1032522858));
            html.Append(f.ba(-1032573674));
            html.Append(f.ba(-1032524891));

            // The first extra select shares its empty first option format with every other select
            // in the method.
            html.Append(f.ba(-1032576357));
            html.Append(f.ba(-1032576340));
            html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(extraChoice1) ? f.ba(-1032522046) : string.Empty));
            // This option and the next compare the same constants as the second line choice.
            // Changing those constants changes both groups.
            html.Append(string.Format(f.ba(-1032576500), f.ba(-1032548660) == extraChoice1 ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032576045), f.ba(-1032548647) == extraChoice1 ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032576096), f.ba(-1032548610) == extraChoice1 ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032576247), f.ba(-1032545798) == extraChoice1 ? f.ba(-1032522046) : string.Empty));
            html.Append(f.ba(-1032522066));

            html.Append(f.ba(-1032576816));
            html.Append(f.ba(-1032576855));
            html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(extraChoice2) ? f.ba(-1032522046) : string.Empty));
            // f.ba(-1032552189) is the constant compared by the second block select too.
            html.Append(string.Format(f.ba(-1032577013), f.ba(-1032552189) == extraChoice2 ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032576572), f.ba(-1032545926) == extraChoice2 ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032576599), f.ba(-1032545931) == extraChoice2 ? f.ba(-1032522046) : string.Empty));
            html.Append(f.ba(-1032522066));

            html.Append(f.ba(-1032576648));
            html.Append(f.ba(-1032576719));
            // The third extra select has only an empty option and two options compared by
            // constants.
            html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(extraChoice3) ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032575344), f.ba(-1032544559) == extraChoice3 ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032575365), f.ba(-1032552099) == extraChoice3 ? f.ba(-1032522046) : string.Empty));
            html.Append(f.ba(-1032522066));
            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032543994));

            // The outer values start empty and outerHasSides starts false, so without parsing the
            // combined block is shown and the per-side block gets its no-sides fragment.
            string outerAll = string.Empty;
            string outerSide1 = string.Empty;
            string outerSide2 = string.Empty;
            string outerSide3 = string.Empty;
            string outerSide4 = string.Empty;

            bool outerHasSides = false;

            if (parseStyle) {
                // The combined outer value is read first. The four sides are consulted only if
                // this value turns out empty.
                outerAll = styleReader.SecondClear(style, f.ba(-1032551916)).ToString().ToLower();

                bool outerKeep = true;
                // If the combined value, after the -1032540210 token is removed and the rest
                // trimmed, still contains the -1032543566 token, the value is cleared and
                // outerKeep is set to false. Then the combined declaration is not removed, no
                // sides are read, and outerHasSides stays false.
                if (!string.IsNullOrEmpty(outerAll) && -1 != outerAll.Replace(f.ba(-1032540210), string.Empty).Trim().IndexOf(f.ba(-1032543566))) {
                    outerAll = string.Empty;
                    outerKeep = false;
                }

                if (outerKeep) {
                    // The removal text keeps the raw combined value, -1032540210 token included.
                    // The token is stripped only on the next line.
                    remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032575032) + outerAll + f.ba(-1032522868));
                    outerAll = outerAll.Replace(f.ba(-1032540210), string.Empty).Trim();
                    // The sides are read only when the combined value is empty after stripping. If
                    // both a combined value and side values are in style, the side declarations
                    // stay in remainingStyle and the panel shows only the combined one.
                    if (string.IsNullOrEmpty(outerAll)) {
                        // Each side is read, removed using its raw lowercased value, then stripped
                        // of the -1032540210 token and trimmed, in that order.
                        outerSide1 = styleReader.SecondClear(style, f.ba(-1032549012)).ToString().ToLower();
                        remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032575014) + outerSide1 + f.ba(-1032522868));
                        outerSide1 = outerSide1.Replace(f.ba(-1032540210), string.Empty).Trim();

                        outerSide2 = styleReader.SecondClear(style, f.ba(-1032549063)).ToString().ToLower();
                        remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032575000) + outerSide2 + f.ba(-1032522868));
                        outerSide2 = outerSide2.Replace(f.ba(-1032540210), string.Empty).Trim();

                        outerSide3 = styleReader.SecondClear(style, f.ba(-1032551798)).ToString().ToLower();
                        remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032574980) + outerSide3 + f.ba(-1032522868));
                        outerSide3 = outerSide3.Replace(f.ba(-1032540210), string.Empty).Trim();

                        outerSide4 = styleReader.SecondClear(style, f.ba(-1032551847)).ToString().ToLower();
                        remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032575097) + outerSide4 + f.ba(-1032522868));
                        outerSide4 = outerSide4.Replace(f.ba(-1032540210), string.Empty).Trim();

                        // outerHasSides becomes true if any one of the four sides is non-empty
                        // after stripping. For example, when only the fourth side has a value, the
                        // flag is still set.
                        if (!string.IsNullOrEmpty(outerSide1) || !string.IsNullOrEmpty(outerSide2) || !string.IsNullOrEmpty(outerSide3) || !string.IsNullOrEmpty(outerSide4))
                            outerHasSides = true;
                    }
                }
            }

            html.Append(f.ba(-1032522858));
            html.Append(f.ba(-1032575084));
            html.Append(f.ba(-1032524891));

            // The flag decides whether f.ba(-1032526715) is inserted between the two fixed
            // fragments that open this group.
            html.Append(f.ba(-1032575201) + (outerHasSides ? f.ba(-1032526715) : string.Empty) + f.ba(-1032575807));
            html.Append(f.ba(-1032543994));

            // When sides exist, the combined block gets the f.ba(-1032575603) fragment. The
            // per-side block below is the one without its extra fragment.
            html.Append(f.ba(-1032575533) + (outerHasSides ? f.ba(-1032575603) : string.Empty) + f.ba(-1032575593));
            html.Append(f.ba(-1032575570));
            // The combined value is encoded into its input. When sides exist, it is empty, because
            // sides are read only when it is empty.
            html.Append(string.Format(f.ba(-1032575641), WebUtility.HtmlEncode(outerAll)));
            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032543994));

            // f.ba(-1032569958) is inserted into the per-side block only when there are no sides.
            // Together with the combined block, this means each block gets its extra fragment
            // under the opposite condition.
            html.Append(f.ba(-1032569899) + (outerHasSides ? string.Empty : f.ba(-1032569958)) + f.ba(-1032569948));
            html.Append(f.ba(-1032528782));
            html.Append(f.ba(-1032524891));

            // The sides are written in the order first, third, fourth, second, not in the order
            // they were read. Each input has its own format, so the two orders are separate and
            // this one has to stay as it is.
            html.Append(f.ba(-1032569924));
            html.Append(string.Format(f.ba(-1032570041), WebUtility.HtmlEncode(outerSide1)));
            // The fragments between the side inputs, f.ba(-1032570879), f.ba(-1032569104) and
            // f.ba(-1032568992), are reused unchanged by the inner group.
            html.Append(f.ba(-1032570879));
            html.Append(string.Format(f.ba(-1032570820), WebUtility.HtmlEncode(outerSide3)));
            html.Append(f.ba(-1032569104));
            html.Append(string.Format(f.ba(-1032569181), WebUtility.HtmlEncode(outerSide4)));
            html.Append(f.ba(-1032568992));
            html.Append(string.Format(f.ba(-1032569069), WebUtility.HtmlEncode(outerSide2)));
            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032543994));

            // The inner group mirrors the outer group with its own keys, removal prefixes and
            // input formats. It uses the same skip token and the same side order.
            string innerAll = string.Empty;
            string innerSide1 = string.Empty;
            string innerSide2 = string.Empty;
            string innerSide3 = string.Empty;
            string innerSide4 = string.Empty;

            bool innerHasSides = false;

            if (parseStyle) {
                // The combined inner value is read first, and its four sides are read only when it
                // comes out empty.
                innerAll = styleReader.SecondClear(style, f.ba(-1032552348)).ToString().ToLower();

                bool innerKeep = true;
                // The same skip test as the outer group: if the -1032543566 token is present after
                // the -1032540210 token is removed, the combined value is cleared, nothing is
                // removed, and the sides are not read.
                if (!string.IsNullOrEmpty(innerAll) && -1 != innerAll.Replace(f.ba(-1032540210), string.Empty).Trim().IndexOf(f.ba(-1032543566))) {
                    innerAll = string.Empty;
                    innerKeep = false;
                }

                if (innerKeep) {
                    // The raw combined inner value goes into the removal text before the token
                    // strip on the next line.
                    remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032569391) + innerAll + f.ba(-1032522868));
                    innerAll = innerAll.Replace(f.ba(-1032540210), string.Empty).Trim();
                    // Inner sides are read only when the stripped combined value is empty, so side
                    // declarations next to a combined one stay in remainingStyle.
                    if (string.IsNullOrEmpty(innerAll)) {
                        // Each inner side follows the same steps as an outer side: read, remove
                        // using the raw value, then strip and trim.
                        innerSide1 = styleReader.SecondClear(style, f.ba(-1032551600)).ToString().ToLower();
                        remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032569374) + innerSide1 + f.ba(-1032522868));
                        innerSide1 = innerSide1.Replace(f.ba(-1032540210), string.Empty).Trim();

                        innerSide2 = styleReader.SecondClear(style, f.ba(-1032551658)).ToString().ToLower();
                        remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032569353) + innerSide2 + f.ba(-1032522868));
                        innerSide2 = innerSide2.Replace(f.ba(-1032540210), string.Empty).Trim();

                        innerSide3 = styleReader.SecondClear(style, f.ba(-1032552216)).ToString().ToLower();
                        remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032569446) + innerSide3 + f.ba(-1032522868));
                        innerSide3 = innerSide3.Replace(f.ba(-1032540210), string.Empty).Trim();

                        innerSide4 = styleReader.SecondClear(style, f.ba(-1032552288)).ToString().ToLower();
                        remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032569428) + innerSide4 + f.ba(-1032522868));
                        innerSide4 = innerSide4.Replace(f.ba(-1032540210), string.Empty).Trim();

                        // innerHasSides becomes true if any inner side is non-empty.
                        if (!string.IsNullOrEmpty(innerSide1) || !string.IsNullOrEmpty(innerSide2) || !string.IsNullOrEmpty(innerSide3) || !string.IsNullOrEmpty(innerSide4))
                            innerHasSides = true;
                    }
                }
            }

            html.Append(f.ba(-1032522858));
            html.Append(f.ba(-1032569424));
            html.Append(f.ba(-1032524891));

            // This opening uses its own closing fragment, f.ba(-1032572180), where the outer group
            // used f.ba(-1032575807). The inserted flag fragment is the same.
            html.Append(f.ba(-1032569541) + (innerHasSides ? f.ba(-1032526715) : string.Empty) + f.ba(-1032572180));
            html.Append(f.ba(-1032543994));

            // The extra-fragment switching between the combined block and the per-side block works
            // as in the outer group and uses the same fragments.
            html.Append(f.ba(-1032571907) + (innerHasSides ? f.ba(-1032575603) : string.Empty) + f.ba(-1032575593));
            html.Append(f.ba(-1032575570));
            html.Append(string.Format(f.ba(-1032571986), WebUtility.HtmlEncode(innerAll)));
            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032543994));

            // f.ba(-1032569958) marks the inner per-side block only when innerHasSides is false.
            html.Append(f.ba(-1032572912) + (innerHasSides ? string.Empty : f.ba(-1032569958)) + f.ba(-1032569948));
            html.Append(f.ba(-1032528782));
            html.Append(f.ba(-1032524891));

            // The inner sides are also written in the order first, third, fourth, second, each
            // with its own input format.
            html.Append(f.ba(-1032569924));
            html.Append(string.Format(f.ba(-1032572476), WebUtility.HtmlEncode(innerSide1)));
            html.Append(f.ba(-1032570879));
            html.Append(string.Format(f.ba(-1032571260), WebUtility.HtmlEncode(innerSide3)));
            html.Append(f.ba(-1032569104));
            html.Append(string.Format(f.ba(-1032571054), WebUtility.HtmlEncode(innerSide4)));
            html.Append(f.ba(-1032568992));
            html.Append(string.Format(f.ba(-1032571884), WebUtility.HtmlEncode(innerSide2)));
            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032543994));

            // Each edge has three values: a choice, a text and a mode. The combined edge plus four
            // sides gives fifteen fields, all empty until parsing.
            string edgeAllChoice = string.Empty;
            string edgeAllText = string.Empty;
            string edgeAllMode = string.Empty;
            string edge1Choice = string.Empty;
            string edge1Text = string.Empty;
            string edge1Mode = string.Empty;
            string edge2Choice = string.Empty;
            string edge2Text = string.Empty;
            string edge2Mode = string.Empty;
            string edge3Choice = string.Empty;
            string edge3Text = string.Empty;
            string edge3Mode = string.Empty;
            string edge4Choice = string.Empty;
            string edge4Text = string.Empty;
            string edge4Mode = string.Empty;

            bool edgeHasSides = false;

            if (parseStyle) {
                // Each combined edge value is lowercased, removed from the copy using the
                // untrimmed value, and trimmed only afterwards.
                edgeAllChoice = styleReader.SecondClear(style, f.ba(-1032545589)).ToString().ToLower();
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032582417) + edgeAllChoice + f.ba(-1032522868));
                edgeAllChoice = edgeAllChoice.Trim();

                edgeAllText = styleReader.SecondClear(style, f.ba(-1032545664)).ToString().ToLower();
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032582413) + edgeAllText + f.ba(-1032522868));
                edgeAllText = edgeAllText.Trim();

                edgeAllMode = styleReader.SecondClear(style, f.ba(-1032551165)).ToString().ToLower();
                remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032582521) + edgeAllMode + f.ba(-1032522868));
                edgeAllMode = edgeAllMode.Trim();

                // Side edges are read only when all three combined values are empty after
                // trimming. If any one of them is set, the side declarations stay in
                // remainingStyle and are not shown.
                if (string.IsNullOrEmpty(edgeAllChoice) && string.IsNullOrEmpty(edgeAllText) && string.IsNullOrEmpty(edgeAllMode)) {
                    // Side values are trimmed before they are lowercased and removed, so unlike
                    // the combined values, their removal text uses the trimmed value.
                    edge1Choice = styleReader.SecondClear(style, f.ba(-1032550693)).ToString().Trim().ToLower();
                    remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032582485) + edge1Choice + f.ba(-1032522868));
                    edge1Choice = edge1Choice.Trim();

                    edge1Text = styleReader.SecondClear(style, f.ba(-1032550743)).ToString().Trim().ToLower();
                    remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032582477) + edge1Text + f.ba(-1032522868));
                    edge1Text = edge1Text.Trim();

                    edge1Mode = styleReader.SecondClear(style, f.ba(-1032551948)).ToString().Trim().ToLower();
                    remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032582565) + edge1Mode + f.ba(-1032522868));
                    edge1Mode = edge1Mode.Trim();

                    edge2Choice = styleReader.SecondClear(style, f.ba(-1032550459)).ToString().Trim().ToLower();
                    remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032582557) + edge2Choice + f.ba(-1032522868));
                    edge2Choice = edge2Choice.Trim();

                    edge2Text = styleReader.SecondClear(style, f.ba(-1032550481)).ToString().Trim().ToLower();
                    remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032582647) + edge2Text + f.ba(-1032522868));
                    edge2Text = edge2Text.Trim();

                    edge2Mode = styleReader.SecondClear(style, f.ba(-1032550787)).ToString().Trim().ToLower();
                    remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032582633) + edge2Mode + f.ba(-1032522868));
                    edge2Mode = edge2Mode.Trim();

                    edge3Choice = styleReader.SecondClear(style, f.ba(-1032551203)).ToString().Trim().ToLower();
                    remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032582595) + edge3Choice + f.ba(-1032522868));
                    edge3Choice = edge3Choice.Trim();

                    edge3Text = styleReader.SecondClear(style, f.ba(-1032551259)).ToString().Trim().ToLower();
                    remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032582182) + edge3Text + f.ba(-1032522868));
                    edge3Text = edge3Text.Trim();

                    edge3Mode = styleReader.SecondClear(style, f.ba(-1032550537)).ToString().Trim().ToLower();
                    remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032582169) + edge3Mode + f.ba(-1032522868));
                    edge3Mode = edge3Mode.Trim();

                    edge4Choice = styleReader.SecondClear(style, f.ba(-1032550955)).ToString().Trim().ToLower();
                    remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032582260) + edge4Choice + f.ba(-1032522868));
                    edge4Choice = edge4Choice.Trim();

                    edge4Text = styleReader.SecondClear(style, f.ba(-1032550983)).ToString().Trim().ToLower();
                    remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032582229) + edge4Text + f.ba(-1032522868));
                    edge4Text = edge4Text.Trim();

                    edge4Mode = styleReader.SecondClear(style, f.ba(-1032551421)).ToString().Trim().ToLower();
                    remainingStyle = RemoveDeclaration(remainingStyle, f.ba(-1032582222) + edge4Mode + f.ba(-1032522868));
                    edge4Mode = edge4Mode.Trim();

                    // edgeHasSides becomes true if any of the twelve side values is non-empty. A
                    // single side text is enough to switch the panel to the per-side block.
                    if (!string.IsNullOrEmpty(edge1Choice) || !string.IsNullOrEmpty(edge1Text) || !string.IsNullOrEmpty(edge1Mode) || !string.IsNullOrEmpty(edge2Choice) || !string.IsNullOrEmpty(edge2Text) || !string.IsNullOrEmpty(edge2Mode) || !string.IsNullOrEmpty(edge3Choice) || !string.IsNullOrEmpty(edge3Text) || !string.IsNullOrEmpty(edge3Mode) || !string.IsNullOrEmpty(edge4Choice) || !string.IsNullOrEmpty(edge4Text) || !string.IsNullOrEmpty(edge4Mode))
                        edgeHasSides = true;
                }
            }

            // The edge section opens with f.ba(-1032526831) instead of the opening fragment the
            // earlier sections share.
            html.Append(f.ba(-1032526831));
            html.Append(f.ba(-1032582311));
            html.Append(f.ba(-1032524891));

            // As in the outer and inner groups, the flag inserts f.ba(-1032526715) into the
            // section's opening and f.ba(-1032575603) into the combined block.
            html.Append(f.ba(-1032582962) + (edgeHasSides ? f.ba(-1032526715) : string.Empty) + f.ba(-1032582928));
            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032582768) + (edgeHasSides ? f.ba(-1032575603) : string.Empty) + f.ba(-1032575593));

            html.Append(f.ba(-1032524891));

            html.Append(f.ba(-1032582846));
            // One option string serves the membership test of all five edge choices: the combined
            // one and each side.
            string edgeChoiceOptions = f.ba(-1032582885);
            // If the combined choice is listed, a select is rendered whose options are formatted
            // and compared the same way as every side select below. Otherwise an encoded input is
            // written.
            if (edgeChoiceOptions.IndexOf(edgeAllChoice + f.ba(-1032525250)) != -1) {
                html.Append(f.ba(-1032582852));
                html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(edgeAllChoice) ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581486), f.ba(-1032581533) == edgeAllChoice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581511), f.ba(-1032581174) == edgeAllChoice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581184), f.ba(-1032581231) == edgeAllChoice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581201), f.ba(-1032581256) == edgeAllChoice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581258), f.ba(-1032581945) == edgeAllChoice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581923), f.ba(-1032581970) == edgeAllChoice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581980), f.ba(-1032582027) == edgeAllChoice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032582141), f.ba(-1032581668) == edgeAllChoice ? f.ba(-1032522046) : string.Empty));
                html.Append(f.ba(-1032522066));
            } else {
                // An unlisted combined choice is written into the f.ba(-1032581654) input format,
                // so it stays visible.
                html.Append(string.Format(f.ba(-1032581654), WebUtility.HtmlEncode(edgeAllChoice)));
            }
            html.Append(f.ba(-1032527923));
            html.Append(f.ba(-1032543994));
            // The combined edge text always goes into a plain encoded input.
            html.Append(string.Format(f.ba(-1032584627), WebUtility.HtmlEncode(edgeAllText)));
            html.Append(f.ba(-1032524891));
            html.Append(f.ba(-1032584333));
            html.Append(f.ba(-1032584396));
            // The mode select has no membership test, so an unknown mode leaves every option
            // unmarked. The five mode selects share their option formats and constants.
            html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(edgeAllMode) ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032585046), f.ba(-1032552005) == edgeAllMode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032585097), f.ba(-1032552024) == edgeAllMode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584752), f.ba(-1032552009) == edgeAllMode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584825), f.ba(-1032552126) == edgeAllMode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584778), f.ba(-1032552073) == edgeAllMode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584857), f.ba(-1032552088) == edgeAllMode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584944), f.ba(-1032552092) == edgeAllMode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032583481), f.ba(-1032552035) == edgeAllMode ? f.ba(-1032522046) : string.Empty));
            html.Append(f.ba(-1032522066));
            // Three closing fragments end the combined edge block, one more than in most other
            // blocks.
            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032543994));

            // The first side edge block gets f.ba(-1032569958) when there are no sides, the same
            // rule the outer and inner groups use.
            html.Append(f.ba(-1032583434) + (edgeHasSides ? string.Empty : f.ba(-1032569958)) + f.ba(-1032569948));
            html.Append(f.ba(-1032528782));
            html.Append(f.ba(-1032524891));

            html.Append(f.ba(-1032583516));
            // The first side choice uses the shared edge option string and separator for its
            // membership test.
            if (edgeChoiceOptions.IndexOf(edge1Choice + f.ba(-1032525250)) != -1) {
                html.Append(f.ba(-1032583599));
                html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(edge1Choice) ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581486), f.ba(-1032581533) == edge1Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581511), f.ba(-1032581174) == edge1Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581184), f.ba(-1032581231) == edge1Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581201), f.ba(-1032581256) == edge1Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581258), f.ba(-1032581945) == edge1Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581923), f.ba(-1032581970) == edge1Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581980), f.ba(-1032582027) == edge1Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032582141), f.ba(-1032581668) == edge1Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(f.ba(-1032522066));
            } else {
                // An unlisted first side choice falls back to its own encoded input format.
                html.Append(string.Format(f.ba(-1032583221), WebUtility.HtmlEncode(edge1Choice)));
            }
            html.Append(f.ba(-1032527923));
            html.Append(f.ba(-1032543994));
            // The first side text is always encoded into its own input.
            html.Append(string.Format(f.ba(-1032584028), WebUtility.HtmlEncode(edge1Text)));
            html.Append(f.ba(-1032524891));
            html.Append(f.ba(-1032584333));
            html.Append(f.ba(-1032583826));
            // The first side mode select marks its empty option when the mode is empty, and
            // otherwise marks whichever constant it equals.
            html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(edge1Mode) ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032585046), f.ba(-1032552005) == edge1Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032585097), f.ba(-1032552024) == edge1Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584752), f.ba(-1032552009) == edge1Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584825), f.ba(-1032552126) == edge1Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584778), f.ba(-1032552073) == edge1Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584857), f.ba(-1032552088) == edge1Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584944), f.ba(-1032552092) == edge1Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032583481), f.ba(-1032552035) == edge1Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(f.ba(-1032522066));
            // Each side block ends with f.ba(-1032578368) followed by two common closers, where
            // the combined block ended with three common closers.
            html.Append(f.ba(-1032578368));
            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032543994));

            // Side blocks are written in the order first, third, fourth, second, matching the
            // order used by the outer and inner groups, so the third side comes next.
            html.Append(f.ba(-1032578321) + (edgeHasSides ? string.Empty : f.ba(-1032569958)) + f.ba(-1032569948));
            html.Append(f.ba(-1032528782));
            html.Append(f.ba(-1032524891));

            html.Append(f.ba(-1032578403));
            // The third side choice is tested against the shared edge option string.
            if (edgeChoiceOptions.IndexOf(edge3Choice + f.ba(-1032525250)) != -1) {
                html.Append(f.ba(-1032578486));
                html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(edge3Choice) ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581486), f.ba(-1032581533) == edge3Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581511), f.ba(-1032581174) == edge3Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581184), f.ba(-1032581231) == edge3Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581201), f.ba(-1032581256) == edge3Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581258), f.ba(-1032581945) == edge3Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581923), f.ba(-1032581970) == edge3Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581980), f.ba(-1032582027) == edge3Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032582141), f.ba(-1032581668) == edge3Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(f.ba(-1032522066));
            } else {
                // An unlisted third side choice is written into its own encoded input format.
                html.Append(string.Format(f.ba(-1032578527), WebUtility.HtmlEncode(edge3Choice)));
            }
            html.Append(f.ba(-1032527923));
            html.Append(f.ba(-1032543994));
            html.Append(string.Format(f.ba(-1032578922), WebUtility.HtmlEncode(edge3Text)));
            html.Append(f.ba(-1032524891));
            html.Append(f.ba(-1032584333));
            html.Append(f.ba(-1032578723));
            html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(edge3Mode) ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032585046), f.ba(-1032552005) == edge3Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032585097), f.ba(-1032552024) == edge3Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584752), f.ba(-1032552009) == edge3Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584825), f.ba(-1032552126) == edge3Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584778), f.ba(-1032552073) == edge3Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584857), f.ba(-1032552088) == edge3Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584944), f.ba(-1032552092) == edge3Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032583481), f.ba(-1032552035) == edge3Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(f.ba(-1032522066));
            html.Append(f.ba(-1032578368));
            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032543994));

            // The fourth side block comes third in the markup and follows the same layout.
            html.Append(f.ba(-1032578764) + (edgeHasSides ? string.Empty : f.ba(-1032569958)) + f.ba(-1032569948));
            html.Append(f.ba(-1032528782));
            html.Append(f.ba(-1032524891));

            html.Append(f.ba(-1032577286));
            // The fourth side choice is tested the same way. Only its surrounding fragments and
            // input formats differ.
            if (edgeChoiceOptions.IndexOf(edge4Choice + f.ba(-1032525250)) != -1) {
                html.Append(f.ba(-1032577385));
                html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(edge4Choice) ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581486), f.ba(-1032581533) == edge4Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581511), f.ba(-1032581174) == edge4Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581184), f.ba(-1032581231) == edge4Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581201), f.ba(-1032581256) == edge4Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581258), f.ba(-1032581945) == edge4Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581923), f.ba(-1032581970) == edge4Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581980), f.ba(-1032582027) == edge4Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032582141), f.ba(-1032581668) == edge4Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(f.ba(-1032522066));
            } else {
                // An unlisted fourth side choice is written into its own encoded input format.
                html.Append(string.Format(f.ba(-1032577528), WebUtility.HtmlEncode(edge4Choice)));
            }
            html.Append(f.ba(-1032527923));
            html.Append(f.ba(-1032543994));
            html.Append(string.Format(f.ba(-1032577825), WebUtility.HtmlEncode(edge4Text)));
            html.Append(f.ba(-1032524891));
            html.Append(f.ba(-1032584333));
            html.Append(f.ba(-1032577664));
            html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(edge4Mode) ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032585046), f.ba(-1032552005) == edge4Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032585097), f.ba(-1032552024) == edge4Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584752), f.ba(-1032552009) == edge4Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584825), f.ba(-1032552126) == edge4Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584778), f.ba(-1032552073) == edge4Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584857), f.ba(-1032552088) == edge4Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584944), f.ba(-1032552092) == edge4Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032583481), f.ba(-1032552035) == edge4Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(f.ba(-1032522066));
            html.Append(f.ba(-1032578368));
            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032543994));

            // The second side block is written last, even though its values were read second.
            html.Append(f.ba(-1032577671) + (edgeHasSides ? string.Empty : f.ba(-1032569958)) + f.ba(-1032569948));
            html.Append(f.ba(-1032528782));
            html.Append(f.ba(-1032524891));

            html.Append(f.ba(-1032577745));
            // The second side choice uses the same membership test and option formats as the other
            // edge choices.
            if (edgeChoiceOptions.IndexOf(edge2Choice + f.ba(-1032525250)) != -1) {
                html.Append(f.ba(-1032580412));
                html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(edge2Choice) ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581486), f.ba(-1032581533) == edge2Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581511), f.ba(-1032581174) == edge2Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581184), f.ba(-1032581231) == edge2Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581201), f.ba(-1032581256) == edge2Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581258), f.ba(-1032581945) == edge2Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581923), f.ba(-1032581970) == edge2Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032581980), f.ba(-1032582027) == edge2Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(string.Format(f.ba(-1032582141), f.ba(-1032581668) == edge2Choice ? f.ba(-1032522046) : string.Empty));
                html.Append(f.ba(-1032522066));
            } else {
                // An unlisted second side choice is written into its own encoded input format.
                html.Append(string.Format(f.ba(-1032580420), WebUtility.HtmlEncode(edge2Choice)));
            }
            html.Append(f.ba(-1032527923));
            html.Append(f.ba(-1032543994));
            html.Append(string.Format(f.ba(-1032580345), WebUtility.HtmlEncode(edge2Text)));
            html.Append(f.ba(-1032524891));
            html.Append(f.ba(-1032584333));
            html.Append(f.ba(-1032580657));
            html.Append(string.Format(f.ba(-1032532066), string.IsNullOrEmpty(edge2Mode) ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032585046), f.ba(-1032552005) == edge2Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032585097), f.ba(-1032552024) == edge2Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584752), f.ba(-1032552009) == edge2Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584825), f.ba(-1032552126) == edge2Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584778), f.ba(-1032552073) == edge2Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584857), f.ba(-1032552088) == edge2Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032584944), f.ba(-1032552092) == edge2Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(string.Format(f.ba(-1032583481), f.ba(-1032552035) == edge2Mode ? f.ba(-1032522046) : string.Empty));
            html.Append(f.ba(-1032522066));
            html.Append(f.ba(-1032578368));
            html.Append(f.ba(-1032543994));
            html.Append(f.ba(-1032543994));


            // The buffer is turned into a string only here. By this point remainingStyle already
            // holds the result of every RemoveDeclaration call made above.
            return html.ToString();
        }
    }
}
