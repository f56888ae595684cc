/*
 * Renders one page of an article list as markup. It reads display settings from attrDic and the
 * type, attribute and page arguments from parmDic, then builds a filter with BuildSqlQuery. It
 * fetches the matching row count and one page of Article rows through ORMManager. When the
 * show-order string holds a particular letter, the ArticleDetail rows for that page are loaded in
 * one query so each article's summary can be looked up. Each article's title, image and summary
 * are appended in show-order sequence, and a page-number bar follows them. Any exception is logged
 * as fatal and yields either an edit-mode message or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Any;
using Any.Core;
using Any.Core.ORM;
using Any.Drawing;
using Any.Engine;
using Any.Helper;
using Any.IO;
using Any.Model;
using System.Web;

namespace Mod_Common {
  public partial class CommonManager : ILang, IMod, IPlugin, IDisposable {
    /// <summary>
    /// isEdit decides whether the early exits and the error path return visible text or an empty
    /// string. isSetting is passed on to CompressImage. The result is built up in articlePageSb.
    /// </summary>
    public string DrawModArticlePage(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> parmDic) {
      var articlePageSb = new StringBuilder();

      try {
        #region 验证参数

        // With no attributes there is no configuration to render, so the method stops here. The
        // explanatory text appears only in edit mode.
        if (attrDic.Count == 0) {
          articlePageSb.Append(isEdit ? string.Format(StringTable.at(1942886369), GetNodeName(StringTable.at(1942890897))) : string.Empty);
          return articlePageSb.ToString();
        }

        #region 获得参数

        var typeStr = GetValueOrEmpty(attrDic, StringTable.at(1942894632)); //类型
        var pageSizeStr = GetValueOrEmpty(attrDic, StringTable.at(1942894596)); //每页显示数
        var strLenStr = GetValueOrEmpty(attrDic, StringTable.at(1942889741)); //标题长度
        var summaryStrLenStr = GetValueOrEmpty(attrDic, StringTable.at(1942889759)); //文章简介长度
        var showOrderStr = GetValueOrEmpty(attrDic, StringTable.at(1942889835)); //显示顺序
        var isRepeatAttrStr = GetValueOrEmpty(attrDic, StringTable.at(1942894695)); //链接属性
        var repeatAttrSkinStr = GetValueOrEmpty(attrDic, StringTable.at(1942880461)); //重复属性皮肤
        var titleSkinStr = GetValueOrEmpty(attrDic, StringTable.at(1942880293)); //标题皮肤
        var imageTitleSkinStr = GetValueOrEmpty(attrDic, StringTable.at(1942886764)); //图片皮肤
        var summarySkinStr = GetValueOrEmpty(attrDic, StringTable.at(1942889844)); //简介皮肤
        var pageIndexSkinStr = GetValueOrEmpty(attrDic, StringTable.at(1942889799)); //翻页索引皮肤
        var pageNumSkinStr = GetValueOrEmpty(attrDic, StringTable.at(1942889810)); //页码皮肤
        var pageNumSelectSkinStr = GetValueOrEmpty(attrDic, StringTable.at(1942891007)); //当前页码皮肤
        var imageSizeStr = GetValueOrEmpty(attrDic, StringTable.at(1942887729)); //图片尺寸
        var imageModeStr = GetValueOrEmpty(attrDic, StringTable.at(1942887681)); //图片显示方式

        // Empty settings fall back to defaults from the string table. The page-number skin and the
        // selected-page skin share the same default entry.
        showOrderStr = ValueOrDefault(showOrderStr, StringTable.at(1942890949));
        imageModeStr = ValueOrDefault(imageModeStr, StringTable.at(1942885063));
        repeatAttrSkinStr = ValueOrDefault(repeatAttrSkinStr, StringTable.at(1942890975));
        titleSkinStr = ValueOrDefault(titleSkinStr, StringTable.at(1942890815));
        imageTitleSkinStr = ValueOrDefault(imageTitleSkinStr, StringTable.at(1942890781));
        summarySkinStr = ValueOrDefault(summarySkinStr, StringTable.at(1942890851));
        pageIndexSkinStr = ValueOrDefault(pageIndexSkinStr, StringTable.at(1942890819));
        pageNumSkinStr = ValueOrDefault(pageNumSkinStr, StringTable.at(1942890664));
        pageNumSelectSkinStr = ValueOrDefault(pageNumSelectSkinStr, StringTable.at(1942890664));

        // typeStr is pipe-separated and only its first field is normalized here as the configured
        // type. The unsplit string is still what BuildSqlQuery receives.
        var typeArr = typeStr.Split('|');
        typeArr[0] = NormalizeKey(typeArr[0], true); //文章类型
        var tid = GetValueOrEmpty(parmDic, StringTable.at(1942886174)); //文章类型ID
        var targs = string.Empty;

        // targs collects the request's filter arguments and is appended to every page-number link,
        // so paging keeps the same filter. It is built from the raw tid, before normalization.
        if (!string.IsNullOrEmpty(tid)) {
          targs += string.Format(StringTable.at(1942890678) + tid);
        }

        tid = NormalizeKey(tid, true);
        // A configured type overrides the requested one. The exception is a configured type that
        // is empty or equal to this table entry, in which case the request's tid is kept.
        tid = (string.IsNullOrEmpty(typeArr[0]) || StringTable.at(1942886150) == typeArr[0]) ? tid : typeArr[0];

        var sqlType = 0;
        var aname = GetValueOrEmpty(parmDic, StringTable.at(1942890632)); //获得属性参数

        aname = NormalizeKey(aname, false);

        if (!string.IsNullOrEmpty(aname)) {
          targs += string.Format(StringTable.at(1942890624) + aname);
        }

        SqlBase whereSql = null;

        // When tid equals that same entry and an attribute name is present, no type id is passed,
        // so the query is built from the attribute name.
        if (!string.IsNullOrEmpty(tid) && !string.IsNullOrEmpty(aname) && StringTable.at(1942886150) == tid) {
          whereSql = BuildSqlQuery(typeStr, null, pageName, aname, ref sqlType);
        } else {
          whereSql = BuildSqlQuery(typeStr, tid, pageName, aname, ref sqlType);
        }

        // A query without where conditions means no usable filter, so nothing is listed.
        if (whereSql.Wheres == null) {
          articlePageSb.Append(isEdit ? string.Format(StringTable.at(1942890210), GetNodeName(StringTable.at(1942890315))) : string.Empty);
          return articlePageSb.ToString();
        }

        #region 处理分页
        var pageIndexParmStr = GetValueOrEmpty(parmDic, StringTable.at(1942890650)); //显示当前页数
        pageIndexParmStr = NormalizeKey(pageIndexParmStr, true);
        // int.Parse throws on a non-numeric value, and the catch block then turns the whole render
        // into the error output. A page of 0 is treated as page 1.
        int nowPageIndex = int.Parse(pageIndexParmStr);
        nowPageIndex = nowPageIndex == 0 ? 1 : nowPageIndex;

        int pageSize = 0; //每页显示数
        int.TryParse(pageSizeStr, out pageSize);
        // A missing, non-numeric or zero page size becomes 20 rows per page.
        pageSize = pageSize == 0 ? 20 : pageSize;

        int summaryStrLen = 0; //简介长度
        int.TryParse(summaryStrLenStr, out summaryStrLen);
        summaryStrLen = summaryStrLen == 0 ? 0 : summaryStrLen;

        int strLen = 0; //标题长度
        int.TryParse(strLenStr, out strLen);
        strLen = strLen == 0 ? 0 : strLen;

        int thisPageCount = 0; //总页数

        int imgWidth = 200;
        int imgHeight = 100;
        int imageMode = 0;
        bool hasImgWidth = false;
        bool hasImgHeight = false;

        // imageMode stays 0 when imageModeStr is not an integer, which selects the markup-sized
        // image branch below.
        int.TryParse(imageModeStr, out imageMode);

        string imgWidthMarkup = string.Empty;
        string imgHeightMarkup = string.Empty;
        // Parses the image size and layout settings. Width and height keep 200 by 100 unless
        // imageSizeStr sets them.
        ParsePageArgs(imageSizeStr,
          ref imgWidth, ref imgHeight, ref imgWidthMarkup, ref imgHeightMarkup,
          ref hasImgWidth, ref hasImgHeight,
          StringTable.at(1942890642),
          StringTable.at(1942884138));
        #endregion

        #region 获得重复属性皮肤
        string imagePath = string.Empty;
        string[] keyValuePair = null;
        string repeatAttrLocationHref = string.Empty; //重复属性搜索定位
        string repeatAttrLocationClass = string.Empty;
        string repeatAttrLocationName = string.Empty; //重复属性搜索定位
        string[] imageRepeatAttrSkinKeyValuePairs = null; //图片链接（解析后）
        string imageRepeatAttrSkinHref = string.Empty; //重复属性搜索定位
        string imageRepeatAttrSkinClass = string.Empty;
        string imageRepeatAttrSkinName = string.Empty; //重复属性搜索定位

        // Splits the link attribute into href, class and name. Inside the article loop these
        // fields are reset and parsed again for each article.
        SplitPipeFields(isEdit, isRepeatAttrStr,
          ref repeatAttrLocationHref, ref repeatAttrLocationClass, ref repeatAttrLocationName);
        #endregion

        var orm = new ORMManager();
        var title1 = string.Empty; //文章标题
        var strTemp = string.Empty;
        // The paging query takes a zero-based index, so the page is decremented here and restored
        // after the queries. For example, a request for page 3 uses index 2.
        nowPageIndex -= 1;
        var thisPageFindCount = orm.FindCountBys<Article>(DBSource.Article, whereSql.Wheres); //查询此条件总数
        // The page count rounds up. For example, 45 rows with 20 per page gives 3 pages, and 0
        // rows gives 0 pages, which suppresses the page bar.
        thisPageCount = (int)Math.Ceiling((double)thisPageFindCount / pageSize);
        //执行查询
        var articles = orm.FindPagingBys<Article>(DBSource.Article, whereSql.Wheres, whereSql.Orders, pageSize, nowPageIndex, thisPageFindCount);
        List<ArticleDetail> findDetailModels = null;

        WhereList findDetailWhereList = null;

        // Summaries are loaded only when the show order contains the same letter that selects the
        // summary part further down. The where list is seeded with an Id of -1 so the Or chain has
        // a first term even when the page holds no articles.
        if (-1 != showOrderStr.ToLower().IndexOf(StringTable.at(1942886174))) {
          findDetailWhereList = WhereList.Begin(Expression.WhereEqual(StringTable.at(1942890724), -1));

          foreach (Article article in articles) {
            findDetailWhereList = findDetailWhereList.Or(Expression.WhereEqual(StringTable.at(1942890724), article.Id));
          }

          findDetailModels = orm.FindBys<ArticleDetail>(DBSource.Article, findDetailWhereList, OrderList.Begin(Expression.OrderAsc(StringTable.at(1942888284))));
        }

        nowPageIndex += 1;

        //处理翻页索引
        var pageChtml = string.Empty;
        keyValuePair = null;

        // There is no bar for zero pages. Up to 8 pages are all listed, with the current one in
        // the selected skin. Beyond that a window of 9 numbers is shown.
        if (0 == thisPageCount) {
          pageChtml = string.Empty;
        } else if (thisPageCount <= 8) {
          for (var findCounter = 1; findCounter <= thisPageCount; findCounter++) {
            if (findCounter == nowPageIndex) {
              pageChtml += StringTable.at(1942890740) + pageNumSelectSkinStr + StringTable.at(1942890688) + findCounter + StringTable.at(1942890531);
            } else {
              keyValuePair = BuildHrefParts(pageName, string.Empty, string.Empty, StringTable.at(1942890511) + findCounter + targs);
              pageChtml += keyValuePair[0] + StringTable.at(1942890740) + pageNumSkinStr + StringTable.at(1942887223) + findCounter + StringTable.at(1942890531) + keyValuePair[1];
            }
          }
        } else {
          // fixedSpace counts numbers up to and including the current page, and variableSpace
          // counts those after it. Near the end, unused trailing slots move to the front. For
          // example, at page 18 of 20 only 2 pages follow, so variableSpace is 2 and fixedSpace is
          // 7, which shows pages 12 to 20.
          int fixedSpace = 5;
          int variableSpace = 4;

          if (thisPageCount - nowPageIndex < 4) {
            variableSpace = thisPageCount - nowPageIndex;
            fixedSpace = fixedSpace + (4 - variableSpace);
          }

          // The loop walks backwards from the current page and prepends each number, so the output
          // stays in ascending order. Once fixedSpace reaches 0, further iterations add nothing.
          for (int mi = nowPageIndex; mi > 0; mi--) {
            if (fixedSpace > 0) {
              if (mi == nowPageIndex) {
                pageChtml = StringTable.at(1942890740) + pageNumSelectSkinStr + StringTable.at(1942890688) + mi + StringTable.at(1942890531) + pageChtml;
              } else {
                keyValuePair = BuildHrefParts(pageName, string.Empty, string.Empty, StringTable.at(1942890511) + mi + targs);
                pageChtml = keyValuePair[0] + StringTable.at(1942890740) + pageNumSkinStr + StringTable.at(1942890497) + mi + StringTable.at(1942890531) + keyValuePair[1] + pageChtml;
              }

              fixedSpace--;
            }
          }

          // Leading slots left unused near the start are handed to the trailing side. For example,
          // at page 2 of 20 the backward loop fills 2 of 5 slots, which leaves 3, so variableSpace
          // becomes 7 and pages 3 to 9 follow.
          variableSpace = fixedSpace + variableSpace;

          for (int mj = nowPageIndex + 1; mj <= thisPageCount; mj++) {
            if (variableSpace > 0) {
              if (mj == nowPageIndex) {
                pageChtml += StringTable.at(1942890740) + pageNumSelectSkinStr + StringTable.at(1942890688) + mj + StringTable.at(1942890531);
              } else {
                keyValuePair = BuildHrefParts(pageName, string.Empty, string.Empty, StringTable.at(1942890511) + mj + targs);
                pageChtml += keyValuePair[0] + StringTable.at(1942890740) + pageNumSkinStr + StringTable.at(1942887223) + mj + StringTable.at(1942890531) + keyValuePair[1];
              }

              variableSpace--;
            }
          }

          // A leading entry is prepended when the backward window was filled and the current page
          // is past 5. At page 6 the window already starts at page 2, so the entry takes the
          // unlinked form.
          if (fixedSpace == 0 && nowPageIndex > 5) {
            keyValuePair = BuildHrefParts(pageName, string.Empty, string.Empty, StringTable.at(1942890605) + targs);

            pageChtml = ((nowPageIndex != 6)
              ? keyValuePair[0] + StringTable.at(1942890740) + pageNumSkinStr + StringTable.at(1942890592) + keyValuePair[1]
              : StringTable.at(1942890740) + pageNumSkinStr + StringTable.at(1942890570)) + pageChtml;
          }

          // A link to the last page is added when pages remain beyond the window. For example, at
          // page 10 of 15 the window ends at 14, so 15 follows directly and the extra string is
          // left out. With more than 5 pages remaining, that string is included before the number.
          if (variableSpace == 0 && thisPageCount - nowPageIndex > 4) {
            keyValuePair = BuildHrefParts(pageName, string.Empty, string.Empty, StringTable.at(1942890511) + thisPageCount + targs);
            pageChtml = pageChtml + keyValuePair[0] + StringTable.at(1942890740)
              + pageNumSkinStr + StringTable.at(1942887223)
              + ((thisPageCount - nowPageIndex == 5) ? string.Empty : StringTable.at(1942890244))
              + thisPageCount + StringTable.at(1942890531) + keyValuePair[1];
          }
        }

        if (thisPageCount != 0) {
          // The bar is wrapped with the page-index skin only when at least one page exists.
          pageChtml = StringTable.at(1942890577) + pageIndexSkinStr + StringTable.at(1942902716) + pageChtml + StringTable.at(1942902706);
        }
        #endregion

        var context = new GlobalContext();
        var imgManager = new ImageManager();

        foreach (var articleModel in articles) {
          string imgChtml = string.Empty;
          string article1 = string.Empty;

          title1 = string.Empty;

          // These fields are reset for each article so link parts from the previous article cannot
          // carry over. The article's TitleUrl is parsed first and the module's link attribute
          // second, both into the same fields.
          repeatAttrLocationHref = string.Empty;
          repeatAttrLocationClass = string.Empty;
          repeatAttrLocationName = string.Empty;
          imageRepeatAttrSkinHref = string.Empty;
          imageRepeatAttrSkinClass = string.Empty;
          imageRepeatAttrSkinName = string.Empty;

          SplitPipeFields(isEdit, articleModel.TitleUrl, ref repeatAttrLocationHref, ref repeatAttrLocationClass, ref repeatAttrLocationName);
          SplitPipeFields(isEdit, isRepeatAttrStr, ref repeatAttrLocationHref, ref repeatAttrLocationClass, ref repeatAttrLocationName);

          // keyValuePair now holds the title link's opening part in [0] and its closing part in
          // [1], both built with the article id.
          keyValuePair = BuildHrefParts(repeatAttrLocationHref, repeatAttrLocationClass, string.Empty, StringTable.at(1942902685) + articleModel.Id);

          // The image link is assembled the same way from the article's ImageUrl and the link
          // attribute.
          SplitPipeFields(isEdit, articleModel.ImageUrl, ref imageRepeatAttrSkinHref, ref imageRepeatAttrSkinClass, ref imageRepeatAttrSkinName);
          SplitPipeFields(isEdit, isRepeatAttrStr, ref imageRepeatAttrSkinHref, ref imageRepeatAttrSkinClass, ref imageRepeatAttrSkinName);
          imageRepeatAttrSkinKeyValuePairs = BuildHrefParts(imageRepeatAttrSkinHref, imageRepeatAttrSkinClass, string.Empty, StringTable.at(1942902685) + articleModel.Id);

          // This opens the item wrapper and inserts the repeat skin between two table strings when
          // a skin is set.
          articlePageSb.Append(string.Format(StringTable.at(1942886781),
            (string.IsNullOrEmpty(repeatAttrSkinStr) ? string.Empty : StringTable.at(1942886732) + repeatAttrSkinStr + StringTable.at(1942884938))));

          // The stored image path is URL-decoded before the file check. A missing file produces
          // placeholder markup instead of an image.
          if (!string.IsNullOrEmpty(articleModel.Image)) {
            imagePath = articleModel.Image;
            imagePath = HttpUtility.UrlDecode(imagePath);

            if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(imagePath))) {
              imgChtml = string.Format(StringTable.at(1942889700),
                string.IsNullOrEmpty(imageTitleSkinStr) ? string.Empty : StringTable.at(1942886732) + imageTitleSkinStr + StringTable.at(1942884938));
            } else {
              var subPath = context.SysImgTempRelPath;
              var arr = imageRepeatAttrSkinKeyValuePairs;

              // Without an href of its own, the image reuses the title link.
              if (arr == null || string.IsNullOrEmpty(arr[0])) {
                arr = keyValuePair;
              }

              // CompressImage writes its output location back into subPath through ref, and that
              // value is then turned into a URL.
              CompressImage(imageModeStr, imagePath, imgWidth, imgHeight, isSetting, ref subPath);

              // A display mode of 7 or higher renders the image at a fixed pixel size. Lower modes
              // use the width and height markup from ParsePageArgs.
              if (7 <= imageMode) {
                imgChtml = string.Format(StringTable.at(1942902679),
                IOHelper.GetUrlPath(subPath),
                string.IsNullOrEmpty(imageTitleSkinStr) ? string.Empty : StringTable.at(1942886732) + imageTitleSkinStr + StringTable.at(1942884938),
                imgWidth, imgHeight,
                string.IsNullOrEmpty(imageRepeatAttrSkinName) ? StringTable.at(1942881992) : StringTable.at(1942881882) + imageRepeatAttrSkinName + StringTable.at(1942881711),
                arr[0], arr[1]);
              } else {
                imgChtml = string.Format(StringTable.at(1942902553),
                IOHelper.GetUrlPath(subPath),
                string.IsNullOrEmpty(imageTitleSkinStr) ? string.Empty : StringTable.at(1942886732) + imageTitleSkinStr + StringTable.at(1942884938),
                imgWidthMarkup, imgHeightMarkup,
                string.IsNullOrEmpty(imageRepeatAttrSkinName) ? StringTable.at(1942881992) : StringTable.at(1942881882) + imageRepeatAttrSkinName + StringTable.at(1942881711),
                arr[0], arr[1]);
              }
            }
          }

          // A strLen of 0 keeps the full title. Otherwise the title is cut, and the full title is
          // still passed into the formats alongside the cut one.
          var titleStr = strLen == 0 ? articleModel.Title : StringHelper.GetStringCut(articleModel.Title, strLen);

          if (strLen != 0) {
            if (keyValuePair != null && string.IsNullOrEmpty(keyValuePair[0])) {
              titleStr = string.Format(StringTable.at(1942890119), articleModel.Title, titleStr);
            } else {
              // Here the opening tag is lowercased, and a table string inside it is replaced with
              // a value built from the full title.
              titleStr = string.Format(StringTable.at(1942885111),
                (keyValuePair[0].ToLower().Replace(StringTable.at(1942890228), string.Format(StringTable.at(1942890185), articleModel.Title))),
                titleStr, keyValuePair[1]);
            }
          } else {
            titleStr = string.Format(StringTable.at(1942885111), keyValuePair[0], titleStr, keyValuePair[1]);
          }

          title1 = string.Format(StringTable.at(1942889444),
            titleStr,
            string.IsNullOrEmpty(titleSkinStr) ? string.Empty : StringTable.at(1942886732) + titleSkinStr + StringTable.at(1942884938));

          // The summary comes from the detail row whose LinkId matches the article. A missing row
          // or an empty summary leaves article1 empty.
          if (findDetailModels != null) {
            ArticleDetail detailModel = findDetailModels.Find((it) => it.LinkId == articleModel.Id);

            if (detailModel != null && !string.IsNullOrEmpty(detailModel.Summary)) {
              strTemp = summaryStrLen == 0 ? detailModel.Summary : StringHelper.GetStringCut(detailModel.Summary, summaryStrLen);
              article1 = string.Format(StringTable.at(1942889444), strTemp,
                (string.IsNullOrEmpty(summarySkinStr) ? string.Empty : StringTable.at(1942886732) + summarySkinStr + StringTable.at(1942884938)));
            }
          }

          // Each character of the show order selects one part. Unknown characters are ignored, and
          // a repeated character appends its part again.
          for (int j = 0; j < showOrderStr.Length; j++) {
            var orderChar = showOrderStr[j].ToString().ToLower();

            if (orderChar == StringTable.at(1942890322)) {
              articlePageSb.Append(title1);
            } else if (orderChar == StringTable.at(1942889420)) {
              articlePageSb.Append(imgChtml);
            } else if (orderChar == StringTable.at(1942886174)) {
              articlePageSb.Append(article1);
            }
          }

          // This closes the item wrapper opened above.
          articlePageSb.Append(string.Format(StringTable.at(1942886932)));
        }

        // The page bar is placed after every article.
        articlePageSb.Append(pageChtml);
      } catch (Exception ex) {
        #region try cache失败
        // The exception message is logged at Fatal level, and any markup built so far is
        // discarded.
        string errorMsg = string.Format(StringTable.at(1942902612), ex.Message);
        var log = new LogManager();

        log.Append(errorMsg, LogLevel.Fatal);

        return isEdit ? StringTable.at(1942902449) : string.Empty;
        #endregion
      }
      #endregion

      return articlePageSb.ToString();
    }
  }
}
