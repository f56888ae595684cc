/*
 * Builds a sitemap from SitemapUrl entries and writes it either as sitemaps.org XML or as an HTML
 * page wrapped around caller-supplied markup. Callers may set a default entry with AddDefault and
 * then call Add; the first Add puts the default entry at the front of the list. SaveToXml opens a
 * UTF-8 writer on the resolved path and lets each SitemapUrl write its own url element. Both save
 * methods swallow every exception, so a failed write is invisible to the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Any;
using Any.Helper;
using System.Xml;

namespace Com_Seo
{
    /// <summary>
    /// 站点地图文件生成类。
    /// </summary>
    public class Sitemaper
    {      
        #region 属性

        /// <summary>
        /// The object stored by the first Add; calling AddDefault after that replaces this field
        /// but not the entry already in the list.
        /// </summary>
        private SitemapUrl m_DefaultUrl = new SitemapUrl();

        private List<SitemapUrl> UrlList = new List<SitemapUrl>();

        /// <summary>
        /// 地址数量。
        /// </summary>
        public int Count
        {
            get { return UrlList.Count; }
        }
        #endregion

        public Sitemaper()
        { 
        }

        /// <summary>
        /// 增加默认Url。
        /// </summary>
        public void AddDefault(SitemapUrl oUrl)
        {
            m_DefaultUrl = oUrl;
        }

        /// <summary>
        /// 增加一个新Url。
        /// </summary>
        public void Add(SitemapUrl oUrl)
        {
            // On the first Add the default entry is inserted and takes this entry's priority, even
            // if this entry is then filtered out below.
            if (UrlList.Count == 0)
            {
                m_DefaultUrl.Priorty = oUrl.Priorty;
                UrlList.Add(m_DefaultUrl);
            }

            // Case-insensitive substring match, so a Loc such as ".../Category_3.html" is dropped;
            // Loc must not be null or ToLower throws.
            if (-1 != oUrl.Loc.ToLower().IndexOf("news_center") || -1 != oUrl.Loc.ToLower().IndexOf("category_"))
                return;

            UrlList.Add(oUrl);
        }


        /// <summary>
        /// 保存到HTML。
        /// <param name="filePath">保存文件路径，相对本程序目录或绝对路径。</param>
        /// </summary>
        public void SaveToHtml(string filePath, string title, string pageKeywords, string pageDescription, string fileCode)
        {
            try
            {   
                StringBuilder sb = new StringBuilder("<!DOCTYPE html>\n<head>");

                sb.Append("\t<title>"+ string.Format("文章列表 - {0}",title) +"</title>\n");
                sb.Append("\t<meta name=\"robots\" content=\"index,follow\">\n");
                // An empty keywords attribute is written when pageKeywords is null or empty;
                // otherwise the text is prefixed.
                sb.Append("\t" + string.Format("<meta name=\"keywords\" content=\"{0}\">\n", string.IsNullOrEmpty(pageKeywords) ? string.Empty : "文章,文章列表-" + pageKeywords));

                sb.Append("\t" + string.Format("<meta name=\"description\" content=\"{0}\">\n",pageDescription));

                sb.Append("</head>\n"); 
                sb.Append("<body>");
                sb.Append(string.Format("<p>网站地图生成时间：{0}</p>\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));            

                // Inserted verbatim as body markup, with no escaping.
                sb.Append(fileCode);
                
                sb.Append("\r\n</body>");

                IOHelper.FileUpdateText(filePath, sb.ToString(),true);
            }
            catch
            { 
               
            }
        
        }

        /// <summary>
        /// 保存到XML。
        /// <param name="filePath">保存文件路径，相对本程序目录或绝对路径。</param>
        /// </summary>
        public void SaveToXml(string filePath)
        {
            XmlTextWriter oWriter = null;
            try
            {
                oWriter = new XmlTextWriter(IOHelper.GetAbsolutePath(filePath), Encoding.UTF8);
                oWriter.Formatting = Formatting.Indented;
                SaveToXml(oWriter);
                oWriter.Flush();
            }
            catch
            { 
            
            }
            finally
            {
                // Runs even after a failed write so the file handle is released; a partly written
                // file may remain.
                if (oWriter != null)
                {
                    oWriter.Close();
                    oWriter = null;
                }
            }

            
        }

        /// <summary>
        /// Writes the urlset root with its namespace attributes, then the entries in insertion
        /// order, with the default entry first when Add was used.
        /// </summary>
        private void SaveToXml(XmlTextWriter oWriter)
        {
            oWriter.WriteStartDocument();
            oWriter.WriteStartElement("urlset");
            oWriter.WriteAttributeString("xmlns","http://www.sitemaps.org/schemas/sitemap/0.9");
            oWriter.WriteAttributeString("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            oWriter.WriteAttributeString("xsi:schemaLocation", "http://www.sitemaps.org/schemas/sitemap/0.9 http://www.sitemaps.org/schemas/sitemap/0.9/sitemap.xsd");
            
            foreach (SitemapUrl item in UrlList)
            {
                item.SaveXml(oWriter);
            }
           
            oWriter.WriteEndElement();
            oWriter.WriteEndDocument();
        }


        
    }

    /// <summary>
    /// Names are written verbatim through ToString as changefreq values, so renaming or recasing
    /// them changes the XML output.
    /// </summary>
    public enum ChangeFreqEnum
    { 
        always,
        hourly,
        daily,
        weekly,
        monthly,
        yearly
    }
   

    /// <summary>
    /// 站点地图子类。
    /// </summary>
    public class SitemapUrl
    {
        /// <summary>
        /// 页面名称。
        /// </summary>
        public string Title = string.Empty;

        /// <summary>
        /// 页面网址。
        /// </summary>
        public string Loc = string.Empty;

        /// <summary>
        /// 优先级。
        /// </summary>
        public float Priorty = 1.0f;

        /// <summary>
        /// 最后更新时间。
        /// </summary>
        public DateTime Lastmod = DateTime.MinValue;

        /// <summary>
        /// 更新频度。
        /// </summary>
        public ChangeFreqEnum Changefreq;      
        

        public SitemapUrl()
        { 
        
        }

        public SitemapUrl(string title, 
            string loc, 
            float priorty, 
            DateTime lastMod, 
            ChangeFreqEnum changeFreq
            )
        {
            Title = title;

            //含http的，不加入域名。
            if (-1 == loc.IndexOf("http"))
            {
                GlobalContext OGlobal = new GlobalContext();
                Loc = string.Format("{0}{1}", OGlobal.SysDomain, loc);
            }
            else
            {
                Loc = loc;
            }

            Priorty = priorty;
            Lastmod = lastMod;
            Changefreq = changeFreq;
        }

        /// <summary>
        /// 将所有元素数据写入XML。
        /// </summary>
        public void SaveXml(XmlTextWriter oWriter)
        {
            oWriter.WriteStartElement("url");
                
            oWriter.WriteElementString("loc", Loc);
            // An unset Lastmod (DateTime.MinValue) is written as "0001-01-01".
            oWriter.WriteElementString("lastmod", Lastmod.ToString("yyyy-MM-dd")); 
            oWriter.WriteElementString("changefreq", Changefreq.ToString());

            // Priorty acts as a rank that is inverted here: 0 gives 1.0, 2 gives 0.8 and 5 gives
            // 0.5, while the field's default of 1.0 gives 0.9; values above 10 produce a negative
            // priority.
            float fTemp = (float)(1.0 - Priorty * 0.1);
            oWriter.WriteElementString("priority",fTemp.ToString("0.0##"));
                
            oWriter.WriteEndElement();   
        }
  
    }//end sitemap class

    //权限控制接口
    public interface ISeoPermit
    {
        bool Browse();
        bool Save();
    }
}
