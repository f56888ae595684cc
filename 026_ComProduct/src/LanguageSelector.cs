/*
 * Builds two ordered tables of Any.Engine.LangNode entries from values returned by d.ak, and picks
 * one of them by a mode string. The pick goes into a static field that every LanguageSelector
 * instance shares. The mode constructor rebuilds both instance tables on each call, then
 * upper-cases the mode and compares it with two d.ak values: a match on the second value selects
 * the alternate table, and every other mode selects the primary one. GetNodeList reads only the
 * shared field, so its result depends on the last mode constructor that reached its selection, not
 * on the instance asked. Any failure while building or selecting is rethrown as a plain Exception
 * that carries only the caught message.
 */
using System;
using System.Web;
using System.Security.Cryptography;

namespace Com_Product;

internal sealed class LanguageSelector
{
     /// <summary>
     /// Filled only by the mode constructor, per instance. Building several selectors repeats every
     /// d.ak call and Add for each of them.
     /// </summary>
     private Any.Engine.LangList primaryList=new Any.Engine.LangList();
     /// <summary>
     /// Built alongside the primary table on every mode construction, even when the mode ends up
     /// selecting the primary one.
     /// </summary>
     private Any.Engine.LangList alternateList=new Any.Engine.LangList();
     /// <summary>
     /// Static and given an empty list here rather than left null, so GetNodeList has a list to
     /// return before any mode constructor has run.
     /// </summary>
     private static Any.Engine.LangList currentList=new Any.Engine.LangList();
     /// <summary>
     /// Leaves both instance tables empty and does not touch the shared field. An instance made
     /// this way only exposes, through GetNodeList, whatever table an earlier mode constructor
     /// chose.
     /// </summary>
     public LanguageSelector()
     {
     }
     /// <summary>
     /// mode must not be null: ToUpper on null throws NullReferenceException, which the catch below
     /// turns into a plain Exception. Both tables are built before the mode is looked at.
     /// </summary>
     public LanguageSelector(System.String mode)
     {
          // Covers building and selection together. An exception from any d.ak call or Add stops
          // the constructor before the shared field is written, so GetNodeList keeps returning the
          // previous table.
          try
          {
               // Each node takes a flag and two d.ak values. In this table the flag is false for
               // every entry except the last two. The Add order is the list order, so inserting an
               // entry moves every later one.
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024434),d.ak(-212024421)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024426),d.ak(-212024413)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024386),d.ak(-212024373)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024378),d.ak(-212024365)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024338),d.ak(-212024324)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024573),d.ak(-212024559)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024540),d.ak(-212024502)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024507),d.ak(-212024491)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024476),d.ak(-212024702)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024675),d.ak(-212024646)));
               // The second value here is also passed to a later entry with a different first
               // value, so an equal second value does not mean the same entry.
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024651),d.ak(-212024639)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024612),d.ak(-212024597)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024602),d.ak(-212024585)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024826),d.ak(-212024803)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024792),d.ak(-212024799)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024772),d.ak(-212024760)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024761),d.ak(-212024748)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024735),d.ak(-212024720)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024945),d.ak(-212024930)));
               // This entry reuses the code of the entry two above with a different display text, so the table
               // holds two nodes with the same code. A lookup by code finds whichever match it
               // meets first.
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024735),d.ak(-212024639)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024917),d.ak(-212024928)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024897),d.ak(-212024888)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024889),d.ak(-212024867)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024856),d.ak(-212024720)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024857),d.ak(-212024646)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212025077),d.ak(-212025058)));
               // This first value has no node in the alternate table. The alternate table also
               // keeps each repeated first value only once, so it ends up shorter than this one.
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212025047),d.ak(-212025025)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212025010),d.ak(-212025006)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024979),d.ak(-212024973)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212025214),d.ak(-212025194)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212025183),d.ak(-212025164)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212025145),d.ak(-212025109)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212025094),d.ak(-212025336)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212025317),d.ak(-212025303)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212025308),d.ak(-212025291)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212025274),d.ak(-212025263)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212025248),d.ak(-212025229)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023422),d.ak(-212023394)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023403),d.ak(-212023391)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023364),d.ak(-212023351)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023356),d.ak(-212023340)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023321),d.ak(-212023312)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023537),d.ak(-212023525)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023530),d.ak(-212023517)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023502),d.ak(-212023474)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023483),d.ak(-212023468)));
               // This line repeats the code and text of the entry three above exactly, so the same node content
               // appears twice in the primary table.
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023530),d.ak(-212023517)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023449),d.ak(-212023438)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023671),d.ak(-212023650)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023639),d.ak(-212023624)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023627),d.ak(-212023612)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023599),d.ak(-212023581)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023554),d.ak(-212023797)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023802),d.ak(-212023789)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023762),d.ak(-212023746)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023755),d.ak(-212023718)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023727),d.ak(-212023697)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023682),d.ak(-212023691)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023936),d.ak(-212023908)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023889),d.ak(-212023874)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023863),d.ak(-212023865)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023844),d.ak(-212023851)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023838),d.ak(-212023809)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024054),d.ak(-212024037)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024022),d.ak(-212024028)));
               // This entry and the one above share one code with different texts. This is another duplicate
               // key that lookups by code must tolerate.
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024022),d.ak(-212024009)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023998),d.ak(-212023972)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212023957),d.ak(-212023937)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024190),d.ak(-212024170)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024129),d.ak(-212024113)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024098),d.ak(-212024095)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024306),d.ak(-212024297)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024260),d.ak(-212024252)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212024209),d.ak(-212024207)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212022396),d.ak(-212022354)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212022345),d.ak(-212022334)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212022311),d.ak(-212022296)));
               this.primaryList.Add(new Any.Engine.LangNode(false,d.ak(-212022277),d.ak(-212022513)));
               // Both tables end with the same two flagged first values in the same order. Only
               // their second values differ between the tables.
               this.primaryList.Add(new Any.Engine.LangNode(true,d.ak(-212022486),d.ak(-212022466)));
               this.primaryList.Add(new Any.Engine.LangNode(true,d.ak(-212022431),d.ak(-212022411)));
               // In the alternate table most entries pass the same d.ak number twice, so their
               // first and second values match. Where they differ, the second value comes either
               // from its own d.ak number or from another entry's first value.
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024434),d.ak(-212024434)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024426),d.ak(-212024426)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024386),d.ak(-212024386)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024378),d.ak(-212024378)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024338),d.ak(-212024338)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024573),d.ak(-212024573)));
               // This entry and the next three take their second values from d.ak numbers that the
               // primary table does not use at all.
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024540),d.ak(-212022652)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024507),d.ak(-212022614)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024476),d.ak(-212022597)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024675),d.ak(-212022579)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024651),d.ak(-212024651)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024612),d.ak(-212024612)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024602),d.ak(-212024602)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024826),d.ak(-212024826)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024792),d.ak(-212024792)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024772),d.ak(-212024772)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024761),d.ak(-212022570)));
               // The second value here is the first value of another entry further down this
               // table.
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024735),d.ak(-212024856)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024945),d.ak(-212022557)));
               // This code and the one of -212022765 further down are absent from the primary table. Switching
               // tables therefore changes the set of codes offered, not just their labels.
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212022541),d.ak(-212022783)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024917),d.ak(-212024917)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024897),d.ak(-212024897)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024889),d.ak(-212024889)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024856),d.ak(-212024856)));
               // Like several entries in this stretch, this one takes as its second value the
               // first value of an earlier entry in this table.
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024857),d.ak(-212024426)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212022765),d.ak(-212024612)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212025077),d.ak(-212025077)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212025010),d.ak(-212024386)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024979),d.ak(-212024826)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212025214),d.ak(-212024378)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212025183),d.ak(-212022751)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212025145),d.ak(-212022724)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212025094),d.ak(-212022712)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212025317),d.ak(-212022714)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212025308),d.ak(-212025308)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212025274),d.ak(-212025274)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212025248),d.ak(-212025248)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023422),d.ak(-212023422)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023403),d.ak(-212023403)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023364),d.ak(-212023364)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023356),d.ak(-212023356)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023321),d.ak(-212023321)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023537),d.ak(-212023537)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023502),d.ak(-212023502)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023483),d.ak(-212023483)));
               // This entry sits after two entries that precede it in the primary table, so the
               // two tables list their shared first values in slightly different orders.
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023530),d.ak(-212023530)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023449),d.ak(-212023449)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023671),d.ak(-212023671)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023639),d.ak(-212023639)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023627),d.ak(-212023627)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023599),d.ak(-212023599)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023554),d.ak(-212023554)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023802),d.ak(-212023802)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023762),d.ak(-212023762)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023755),d.ak(-212023755)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023727),d.ak(-212023727)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023682),d.ak(-212023682)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023936),d.ak(-212022692)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023889),d.ak(-212022688)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023863),d.ak(-212023863)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023844),d.ak(-212023844)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023838),d.ak(-212023838)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024054),d.ak(-212022672)));
               // In the primary table this first value appears on two entries; here it appears on
               // only this one.
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024022),d.ak(-212022906)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023998),d.ak(-212023998)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212023957),d.ak(-212022895)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024190),d.ak(-212022853)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024129),d.ak(-212022842)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024098),d.ak(-212022828)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024306),d.ak(-212022798)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024260),d.ak(-212023010)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212024209),d.ak(-212023003)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212022396),d.ak(-212022963)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212022345),d.ak(-212022345)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212022311),d.ak(-212022933)));
               this.alternateList.Add(new Any.Engine.LangNode(false,d.ak(-212022277),d.ak(-212022917)));
               // The flag is true again for the last two entries, matching the primary table's
               // last two first values.
               this.alternateList.Add(new Any.Engine.LangNode(true,d.ak(-212022486),d.ak(-212023140)));
               this.alternateList.Add(new Any.Engine.LangNode(true,d.ak(-212022431),d.ak(-212023114)));
               // ToUpper uses the current culture, so for some letters the result can depend on
               // the thread's culture. A mode and its lower-case spelling select the same table.
               string upperMode=mode.ToUpper();
               // String == compares ordinally and case-sensitively, so this branch is taken only
               // when the d.ak value equals the upper-cased mode exactly.
               if(upperMode==d.ak(-212023077))
               {
                    // Writing the static field changes what GetNodeList returns on every instance,
                    // including instances built earlier.
                    currentList=this.primaryList;
               }
               else if(upperMode==d.ak(-212023081))
               {
                    // This is the only path that publishes the alternate table.
                    currentList=this.alternateList;
               }
               else
               {
                    // Any other mode, the empty string included, falls back to the primary table,
                    // so a successful build always overwrites the shared field.
                    currentList=this.primaryList;
               }
          }
          catch(Exception ex)
          {
               // Only ex.Message is kept, formatted into the d.ak value. The caught exception is
               // not attached as InnerException, and callers see System.Exception rather than the
               // original exception type.
               throw new Exception(string.Format(d.ak(-212023069),ex.Message));
          }
     }
     /// <summary>
     /// The table the last selector built with a mode published; empty until one was built.
     /// </summary>
     public Any.Engine.LangList GetNodeList()
     {
          // A caller that holds on to the returned list keeps the table it received, even after a
          // later mode construction points the shared field at a different list.
          return currentList;
     }
}
