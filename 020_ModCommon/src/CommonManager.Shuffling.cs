/*
 * Part of CommonManager holding private constants for the product list and data slideshow:
 * attribute keys that all begin with mod_common_shuff_, default class names for a product's
 * attribute lines, and the format of a notice for a list that is not configured or finds nothing.
 * Because they are private const strings, they are fixed at compile time and visible only to
 * CommonManager's own code, across all of its partial files.
 */
namespace Mod_Common
{
    public partial class CommonManager
    {
        // Attribute keys of the product list and the data slideshow.
        private const string ShuffTypeAttr = "mod_common_shuff_type";
        private const string ShuffItemsAttr = "mod_common_shuff_items";
        private const string ShuffTitleLenAttr = "mod_common_shuff_title_len";
        private const string ShuffFieldsAttr = "mod_common_shuff_fields";
        private const string ShuffLinkUrlAttr = "mod_common_shuff_link_url";
        private const string ShuffLinkTargetAttr = "mod_common_shuff_link_target";
        private const string ShuffFitAttr = "mod_common_shuff_fit";
        private const string ShuffParaAttr = "mod_common_shuff_para";
        private const string ShuffPageMapAttr = "mod_common_shuff_page_map";
        private const string ShuffFiltersAttr = "mod_common_shuff_filters";
        private const string ShuffBrandsAttr = "mod_common_shuff_brands";
        private const string ShuffSizesAttr = "mod_common_shuff_sizes";
        private const string ShuffStocksAttr = "mod_common_shuff_stocks";
        private const string ShuffImgAttr = "mod_common_shuff_img";
        private const string ShuffPricesAttr = "mod_common_shuff_prices";
        private const string ShuffWebPricesAttr = "mod_common_shuff_web_prices";
        private const string ShuffMemberPricesAttr = "mod_common_shuff_member_prices";
        private const string ShuffWhAttr = "mod_common_shuff_wh";
        private const string ShuffImgEditorAttr = "mod_common_shuff_img_editor";
        private const string ShuffWtAttr = "mod_common_shuff_wt";

        // Default classes of a product's attribute lines.
        private const string PageMapAttr = "cms-product-attr";
        /// <summary>
        /// These are bare class names. ConstHelper.ClassSpace + name + ConstHelper.StyleEnd makes
        /// one into the class attribute that the {0} and {1} slots of ConstHelper's price, brand
        /// and size formats take.
        /// </summary>
        private const string BrandsAttr = "cms-product-brand";
        private const string SizesAttr = "cms-product-size";
        private const string PricesAttr = "cms-product-price";

        /// <summary>The notice of a list that is not configured or finds nothing ({0}: a name).</summary>
        private const string HashTableNodeNotFound = "<div>【{0}】</div>";
    }
}
