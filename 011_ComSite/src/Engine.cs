/*
 * Builds two lookup tables keyed by the same KKi_ names and publishes one of them through a static
 * list that V() returns. The first table maps each key to a "KBM_column_" label. The second maps
 * each key either to itself or to a "db_"-prefixed name. The string passed to LanguageTable's
 * constructor is upper-cased and picks which table becomes the static one; any value other than
 * "DATABASE" falls back to the "KBM_column_" table. Because the chosen list is static, every
 * instance's V() returns whatever the most recent string-taking constructor selected.
 * ScopedSitePermit is a sealed SitePermit subclass whose shown constructor only forwards to the
 * base.
 */
using System;

using Any.Engine;

namespace Com_Site {
    sealed class LanguageTable {
        /// <summary>
        /// Per-instance table whose entries pair a key with the same key prefixed by "KBM_column_",
        /// e.g. "KKi_alamat" maps to "KBM_column_KKi_alamat". It is selected for the "LOCAL"
        /// setting and for any unrecognised setting.
        /// </summary>
        LangList iLocalLangList = new LangList();
        /// <summary>
        /// Per-instance table whose entries pair a key with either the key itself or the key
        /// prefixed by "db_". For example, "KKi_id" stays "KKi_id", while "KKi_noTelephone" becomes
        /// "db_KKi_noTelephone". It is selected only when the setting upper-cases to "DATABASE".
        /// </summary>
        private LangList iDbConfig = new LangList();

        /// <summary>
        /// Fills neither table and leaves the static iLangList unchanged. V() on such an instance
        /// returns the list chosen by an earlier string-taking constructor, or the empty list from
        /// the static initializer if none has run.
        /// </summary>
        public LanguageTable() { }

        /// <summary>
        /// Fills both instance tables in full before choosing one, so a failure partway through the
        /// Add calls leaves iLangList pointing at its previous list. A null p_DbConfig fails at
        /// ToUpper after both tables are built, and that error is rewrapped by the catch below.
        /// </summary>
        public LanguageTable(string p_DbConfig) {
            // Every step, including the setting comparison, runs inside this block, so any
            // exception surfaces as the single wrapped Exception thrown from the catch.
            try {
                // Each LangNode here takes a boolean first argument, then the key, then the mapped
                // value. Every entry up to "KKi_field61" passes false. The same key order is
                // repeated in iDbConfig further down.
                iLocalLangList.Add(new LangNode(false, "KKi_diTipeOrangnya",
                                                       "KBM_column_KKi_diTipeOrangnya"));

                iLocalLangList.Add(new LangNode(false, "KKi_id",
                                                       "KBM_column_KKi_id"));

                iLocalLangList.Add(new LangNode(false, "KKi_kodeOrangnya",
                                                       "KBM_column_KKi_kodeOrangnya"));

                iLocalLangList.Add(new LangNode(false, "KKi_namaOrangnya",
                                                       "KBM_column_KKi_namaOrangnya"));

                iLocalLangList.Add(new LangNode(false, "KKi_KKi_tipeNama",
                                                       "KBM_column_KKi_KKi_tipeNama"));

                iLocalLangList.Add(new LangNode(false, "KKi_noReferensi",
                                                       "KBM_column_KKi_noReferensi"));

                iLocalLangList.Add(new LangNode(false, "KKi_noTelephone",
                                                       "KBM_column_KKi_noTelephone"));

                iLocalLangList.Add(new LangNode(false, "KKi_field08",
                                                       "KBM_column_KKi_field08"));

                iLocalLangList.Add(new LangNode(false, "KKi_noIdentitas",
                                                       "KBM_column_KKi_noIdentitas"));

                iLocalLangList.Add(new LangNode(false, "KKi_tanggalLahir",
                                                       "KBM_column_KKi_tanggalLahir"));

                iLocalLangList.Add(new LangNode(false, "KKi_keterangan",
                                                       "KBM_column_KKi_keterangan"));

                iLocalLangList.Add(new LangNode(false, "KKi_countryCode",
                                                       "KBM_column_KKi_countryCode"));

                iLocalLangList.Add(new LangNode(false, "KKi_KdNegara",
                                                       "KBM_column_KKi_KdNegara"));

                iLocalLangList.Add(new LangNode(false, "KKi_kodePropinsi",
                                                       "KBM_column_KKi_kodePropinsi"));

                iLocalLangList.Add(new LangNode(false, "KKi_kodeKota",
                                                       "KBM_column_KKi_kodeKota"));

                iLocalLangList.Add(new LangNode(false, "KKi_alamat",
                                                       "KBM_column_KKi_alamat"));

                iLocalLangList.Add(new LangNode(false, "KKi_zipCode",
                                                       "KBM_column_KKi_zipCode"));

                iLocalLangList.Add(new LangNode(false, "KKi_KKi_temaIkonImage",
                                                       "KBM_column_KKi_KKi_temaIkonImage"));

                iLocalLangList.Add(new LangNode(false, "KKi_KKi_modeIkonImage",
                                                       "KBM_column_KKi_KKi_modeIkonImage"));

                iLocalLangList.Add(new LangNode(false, "KKi_KdDepartemen",
                                                       "KBM_column_KKi_KdDepartemen"));

                iLocalLangList.Add(new LangNode(false, "KKi_KdSubDepartemen",
                                                       "KBM_column_KKi_KdSubDepartemen"));

                iLocalLangList.Add(new LangNode(false, "KKi_KdWhLevel1",
                                                       "KBM_column_KKi_KdWhLevel1"));

                iLocalLangList.Add(new LangNode(false, "KKi_KdWhLevel2",
                                                       "KBM_column_KKi_KdWhLevel2"));

                iLocalLangList.Add(new LangNode(false, "KKi_KdWhLevel3",
                                                       "KBM_column_KKi_KdWhLevel3"));

                iLocalLangList.Add(new LangNode(false, "KKi_KKi_catatanRedaksi",
                                                       "KBM_column_KKi_KKi_catatanRedaksi"));

                iLocalLangList.Add(new LangNode(false, "KKi_KKi_kodeBagian",
                                                       "KBM_column_KKi_KKi_kodeBagian"));

                iLocalLangList.Add(new LangNode(false, "KKi_KKi_kodeGroupBagian",
                                                       "KBM_column_KKi_KKi_kodeGroupBagian"));

                iLocalLangList.Add(new LangNode(false, "KKi_KKi_kodeSectionBagian",
                                                       "KBM_column_KKi_KKi_kodeSectionBagian"));

                iLocalLangList.Add(new LangNode(false, "KKi_KKi_noSopir",
                                                       "KBM_column_KKi_KKi_noSopir"));

                iLocalLangList.Add(new LangNode(false, "KKi_KKi_kodeJabatan",
                                                       "KBM_column_KKi_KKi_kodeJabatan"));

                iLocalLangList.Add(new LangNode(false, "KKi_field31",
                                                       "KBM_column_KKi_field31"));

                iLocalLangList.Add(new LangNode(false, "KKi_field32",
                                                       "KBM_column_KKi_field32"));

                iLocalLangList.Add(new LangNode(false, "KKi_field33",
                                                       "KBM_column_KKi_field33"));

                iLocalLangList.Add(new LangNode(false, "KKi_field34",
                                                       "KBM_column_KKi_field34"));

                iLocalLangList.Add(new LangNode(false, "KKi_field35",
                                                       "KBM_column_KKi_field35"));

                iLocalLangList.Add(new LangNode(false, "KKi_field36",
                                                       "KBM_column_KKi_field36"));

                iLocalLangList.Add(new LangNode(false, "KKi_field37",
                                                       "KBM_column_KKi_field37"));

                iLocalLangList.Add(new LangNode(false, "KKi_field38",
                                                       "KBM_column_KKi_field38"));

                iLocalLangList.Add(new LangNode(false, "KKi_field39",
                                                       "KBM_column_KKi_field39"));

                iLocalLangList.Add(new LangNode(false, "KKi_field40",
                                                       "KBM_column_KKi_field40"));

                iLocalLangList.Add(new LangNode(false, "KKi_field41",
                                                       "KBM_column_KKi_field41"));

                iLocalLangList.Add(new LangNode(false, "KKi_field42",
                                                       "KBM_column_KKi_field42"));

                iLocalLangList.Add(new LangNode(false, "KKi_field43",
                                                       "KBM_column_KKi_field43"));

                iLocalLangList.Add(new LangNode(false, "KKi_field44",
                                                       "KBM_column_KKi_field44"));

                iLocalLangList.Add(new LangNode(false, "KKi_field45",
                                                       "KBM_column_KKi_field45"));

                iLocalLangList.Add(new LangNode(false, "KKi_field46",
                                                       "KBM_column_KKi_field46"));

                iLocalLangList.Add(new LangNode(false, "KKi_field47",
                                                       "KBM_column_KKi_field47"));

                iLocalLangList.Add(new LangNode(false, "KKi_field48",
                                                       "KBM_column_KKi_field48"));

                iLocalLangList.Add(new LangNode(false, "KKi_field49",
                                                       "KBM_column_KKi_field49"));

                iLocalLangList.Add(new LangNode(false, "KKi_field50",
                                                       "KBM_column_KKi_field50"));

                iLocalLangList.Add(new LangNode(false, "KKi_field51",
                                                       "KBM_column_KKi_field51"));

                iLocalLangList.Add(new LangNode(false, "KKi_field52",
                                                       "KBM_column_KKi_field52"));

                iLocalLangList.Add(new LangNode(false, "KKi_field53",
                                                       "KBM_column_KKi_field53"));

                iLocalLangList.Add(new LangNode(false, "KKi_field54",
                                                       "KBM_column_KKi_field54"));

                iLocalLangList.Add(new LangNode(false, "KKi_field55",
                                                       "KBM_column_KKi_field55"));

                iLocalLangList.Add(new LangNode(false, "KKi_field56",
                                                       "KBM_column_KKi_field56"));

                iLocalLangList.Add(new LangNode(false, "KKi_field57",
                                                       "KBM_column_KKi_field57"));

                iLocalLangList.Add(new LangNode(false, "KKi_field58",
                                                       "KBM_column_KKi_field58"));

                // "KKi_field31" and "KKi_field32" are added a second time here with the same
                // values, so this list carries two entries for each of those keys. How LangList
                // handles repeated keys is determined by LangList itself, not by this constructor.
                iLocalLangList.Add(new LangNode(false, "KKi_field31",
                                                       "KBM_column_KKi_field31"));

                iLocalLangList.Add(new LangNode(false, "KKi_field32",
                                                       "KBM_column_KKi_field32"));

                iLocalLangList.Add(new LangNode(false, "KKi_field61",
                                                       "KBM_column_KKi_field61"));

                // "KKi_zipCode" already has an entry flagged false above; this adds it again with
                // the flag set to true and the same value. The next two entries also use true, and
                // iDbConfig ends with the same three true entries.
                iLocalLangList.Add(new LangNode(true, "KKi_zipCode",
                                                       "KBM_column_KKi_zipCode"));

                iLocalLangList.Add(new LangNode(true, "KKi_KKi_KKi_noSopir",
                                                       "KBM_column_KKi_KKi_KKi_noSopir"));

                iLocalLangList.Add(new LangNode(true, "KKi_field64",
                                                       "KBM_column_KKi_field64"));

                // Second table, built in the same key order as the first. Where a value carries
                // the "db_" prefix it differs from the key, e.g. "KKi_zipCode" maps to
                // "db_KKi_zipCode"; otherwise the value equals the key, e.g. "KKi_alamat" maps to
                // "KKi_alamat".
                iDbConfig.Add(new LangNode(false, "KKi_diTipeOrangnya", "KKi_diTipeOrangnya"));
                iDbConfig.Add(new LangNode(false, "KKi_id", "KKi_id"));
                iDbConfig.Add(new LangNode(false, "KKi_kodeOrangnya", "KKi_kodeOrangnya"));
                iDbConfig.Add(new LangNode(false, "KKi_namaOrangnya", "KKi_namaOrangnya"));
                iDbConfig.Add(new LangNode(false, "KKi_KKi_tipeNama", "KKi_KKi_tipeNama"));
                iDbConfig.Add(new LangNode(false, "KKi_noReferensi", "KKi_noReferensi"));
                iDbConfig.Add(new LangNode(false, "KKi_noTelephone", "db_KKi_noTelephone"));
                iDbConfig.Add(new LangNode(false, "KKi_field08", "db_KKi_field08"));
                iDbConfig.Add(new LangNode(false, "KKi_noIdentitas", "db_KKi_noIdentitas"));
                iDbConfig.Add(new LangNode(false, "KKi_tanggalLahir", "db_KKi_tanggalLahir"));
                iDbConfig.Add(new LangNode(false, "KKi_keterangan", "KKi_keterangan"));
                iDbConfig.Add(new LangNode(false, "KKi_countryCode", "KKi_countryCode"));
                iDbConfig.Add(new LangNode(false, "KKi_KdNegara", "KKi_KdNegara"));
                iDbConfig.Add(new LangNode(false, "KKi_kodePropinsi", "KKi_kodePropinsi"));
                iDbConfig.Add(new LangNode(false, "KKi_kodeKota", "KKi_kodeKota"));
                iDbConfig.Add(new LangNode(false, "KKi_alamat", "KKi_alamat"));
                iDbConfig.Add(new LangNode(false, "KKi_zipCode", "db_KKi_zipCode"));
                iDbConfig.Add(new LangNode(false, "KKi_KKi_temaIkonImage", "db_KKi_KKi_temaIkonImage"));
                iDbConfig.Add(new LangNode(false, "KKi_KKi_modeIkonImage", "db_KKi_KKi_modeIkonImage"));
                iDbConfig.Add(new LangNode(false, "KKi_KdDepartemen", "db_KKi_KdDepartemen"));
                iDbConfig.Add(new LangNode(false, "KKi_KdSubDepartemen", "db_KKi_KdSubDepartemen"));
                iDbConfig.Add(new LangNode(false, "KKi_KdWhLevel1", "KKi_KdWhLevel1"));
                iDbConfig.Add(new LangNode(false, "KKi_KdWhLevel2", "KKi_KdWhLevel2"));
                iDbConfig.Add(new LangNode(false, "KKi_KdWhLevel3", "KKi_KdWhLevel3"));
                iDbConfig.Add(new LangNode(false, "KKi_KKi_catatanRedaksi", "db_KKi_KKi_catatanRedaksi"));
                iDbConfig.Add(new LangNode(false, "KKi_KKi_kodeBagian", "db_KKi_KKi_kodeBagian"));
                iDbConfig.Add(new LangNode(false, "KKi_KKi_kodeGroupBagian", "db_KKi_KKi_kodeGroupBagian"));
                iDbConfig.Add(new LangNode(false, "KKi_KKi_kodeSectionBagian", "db_KKi_KKi_kodeSectionBagian"));
                iDbConfig.Add(new LangNode(false, "KKi_KKi_noSopir", "db_KKi_KKi_noSopir"));
                iDbConfig.Add(new LangNode(false, "KKi_KKi_kodeJabatan", "db_KKi_KKi_kodeJabatan"));
                iDbConfig.Add(new LangNode(false, "KKi_field31", "KKi_field31"));
                iDbConfig.Add(new LangNode(false, "KKi_field32", "KKi_field32"));
                iDbConfig.Add(new LangNode(false, "KKi_field33", "db_KKi_field33"));
                iDbConfig.Add(new LangNode(false, "KKi_field34", "db_KKi_field34"));
                iDbConfig.Add(new LangNode(false, "KKi_field35", "db_KKi_field35"));
                // "KKi_KdWhLevel1" and "KKi_KdWhLevel2" were already added a few lines earlier
                // with identical values, so this table holds two entries for each of those keys.
                // The entries sit between field35 and field36.
                iDbConfig.Add(new LangNode(false, "KKi_KdWhLevel1", "KKi_KdWhLevel1"));
                iDbConfig.Add(new LangNode(false, "KKi_KdWhLevel2", "KKi_KdWhLevel2"));
                iDbConfig.Add(new LangNode(false, "KKi_field36", "KKi_field36"));
                iDbConfig.Add(new LangNode(false, "KKi_field37", "KKi_field37"));
                iDbConfig.Add(new LangNode(false, "KKi_field38", "KKi_field38"));
                iDbConfig.Add(new LangNode(false, "KKi_field39", "KKi_field39"));
                iDbConfig.Add(new LangNode(false, "KKi_field40", "KKi_field40"));
                iDbConfig.Add(new LangNode(false, "KKi_field41", "KKi_field41"));
                iDbConfig.Add(new LangNode(false, "KKi_field42", "db_KKi_field42"));
                iDbConfig.Add(new LangNode(false, "KKi_field43", "db_KKi_field43"));
                iDbConfig.Add(new LangNode(false, "KKi_field44", "db_KKi_field44"));
                iDbConfig.Add(new LangNode(false, "KKi_field45", "KKi_field45"));
                iDbConfig.Add(new LangNode(false, "KKi_field46", "db_KKi_field46"));
                iDbConfig.Add(new LangNode(false, "KKi_field47", "KKi_field47"));
                iDbConfig.Add(new LangNode(false, "KKi_field48", "KKi_field48"));
                iDbConfig.Add(new LangNode(false, "KKi_field49", "db_KKi_field49"));
                iDbConfig.Add(new LangNode(false, "KKi_field50", "db_KKi_field50"));
                iDbConfig.Add(new LangNode(false, "KKi_field51", "db_KKi_field51"));
                iDbConfig.Add(new LangNode(false, "KKi_field52", "db_KKi_field52"));
                iDbConfig.Add(new LangNode(false, "KKi_field53", "KKi_field53"));
                iDbConfig.Add(new LangNode(false, "KKi_field54", "db_KKi_field54"));
                iDbConfig.Add(new LangNode(false, "KKi_field55", "db_KKi_field55"));
                iDbConfig.Add(new LangNode(false, "KKi_field56", "db_KKi_field56"));
                iDbConfig.Add(new LangNode(false, "KKi_field57", "db_KKi_field57"));
                iDbConfig.Add(new LangNode(false, "KKi_field58", "db_KKi_field58"));
                // As in the first table, "KKi_field31" and "KKi_field32" are repeated here. Both
                // copies map to the unprefixed key, matching the earlier entries.
                iDbConfig.Add(new LangNode(false, "KKi_field31", "KKi_field31"));
                iDbConfig.Add(new LangNode(false, "KKi_field32", "KKi_field32"));
                iDbConfig.Add(new LangNode(false, "KKi_field61", "db_KKi_field61"));
                // The three trailing entries carry the true flag and mirror the last three of
                // iLocalLangList, but use "db_"-prefixed values. For example, "KKi_field64" maps
                // to "db_KKi_field64" rather than "KBM_column_KKi_field64".
                iDbConfig.Add(new LangNode(true, "KKi_zipCode", "db_KKi_zipCode"));
                iDbConfig.Add(new LangNode(true, "KKi_KKi_KKi_noSopir", "db_KKi_KKi_KKi_noSopir"));
                iDbConfig.Add(new LangNode(true, "KKi_field64", "db_KKi_field64"));

                // Upper-casing makes the match case-insensitive, so "local", "Local" and "LOCAL"
                // all select the same table. Assigning to the static field replaces the list seen
                // by every instance's V(), not only by this one.
                switch (p_DbConfig.ToUpper()) {
                    case "LOCAL": iLangList = iLocalLangList; break;
                    case "DATABASE": iLangList = iDbConfig; break;
                    // Any setting other than the two recognised words, including an empty string,
                    // selects the "KBM_column_" table rather than throwing.
                    default: iLangList = iLocalLangList; break;
                }
            } catch(Exception Ex) {
                // Only the caught exception's message is carried into the new text. The original
                // exception is not attached as an inner exception, so its type and stack trace are
                // not preserved.
                throw new Exception(string.Format("Gagal ketika inisialisasi Lang Engine.\n{0}", Ex.Message));
            }
        }

        /// <summary>
        /// Shared across all LanguageTable instances and initialised to an empty list before any
        /// constructor runs. After a string-taking constructor it holds a reference to one of that
        /// instance's two tables, keeping that table alive for as long as the class is loaded.
        /// </summary>
        private static LangList iLangList = new LangList();

        /// <summary>
        /// The shared list in use (see iLangList).
        /// </summary>
        public LangList V() {
            // Returns the shared list itself, not a copy, so changes made through the result are
            // seen by every caller of V() on any instance.
            return iLangList;
        }
    }

    /// <summary>
    /// The site manager's work on the page files and Style/Default.css (ScopedSitePermit.cs). It is
    /// sealed, so no further types can derive from it.
    /// </summary>
    sealed partial class ScopedSitePermit : SitePermit {
        /// <summary>
        /// Adds no state or steps of its own and only forwards to SitePermit's parameterless
        /// constructor.
        /// </summary>
        public ScopedSitePermit() : base() { }
    }
}
