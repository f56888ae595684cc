using Any.Model;

namespace Com_Seo
{
    public partial class SeoManager
    {
        /// <summary>
        /// 当前栏目节点: the counts of the catalog being mapped, found with List.Find.
        /// </summary>
        private sealed partial class CatalogScope
        {
            /// <summary>
            /// The article count of the node's catalog (a catalog listed on its parent's page).
            /// </summary>
            public bool MatchCount(ArticleCount count)
            {
                return count.CatalogId == Node.ID;
            }

            /// <summary>
            /// The product count of the node's catalog (a catalog listed on its parent's page).
            /// </summary>
            public bool MatchCount(ProductCount count)
            {
                return count.CatalogId == Node.ID;
            }

            /// <summary>
            /// The article count of the catalog with its own page.
            /// </summary>
            public bool MatchCatalogCount(ArticleCount count)
            {
                return count.CatalogId == Node.Value.ID;
            }

            /// <summary>
            /// The product count of the catalog with its own page.
            /// </summary>
            public bool MatchCatalogCount(ProductCount count)
            {
                return count.CatalogId == Node.Value.ID;
            }
        }
    }
}
