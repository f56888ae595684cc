using System;
using System.Collections.Generic;
using System.Text;
using Any.Com;
using Any.Engine;
using Any.Helper;
using Any.IO;
using Any.Model;
namespace Com_StyleEditor
{
	public partial class StyleEditorManager:IWebStageToolbar,IWebStageTopbar,ILang,IPlugin,IRights
	{
		/// <summary>
		/// Builds the full edit panel: a header row, then five property sections in fixed order,
		/// each drawn by GetPropertySection from its own TempClear, content and parameter
		/// string.
		/// </summary>
		private string GetSectionsPanel(bool IsPostBack,string strLink,TempClear Right,string strRight,string strParam,TempClear Style,string strStyle,string strResult,TempClear Form,string strForm,string strCheck,TempClear Text,string strText,string strOption,TempClear Upload,string strUpload,string strAttach)
		{
			// Header pieces come first, then the sections for Right, Style, Form, Text and Upload,
			// in that order.
			StringBuilder sb=new StringBuilder(CS.m3("\v\u0487\b"));
			sb.Append(CS.m3("\v\u0435\u000b\b"));
			sb.Append(CS.m3("\v\u048f\u000e\t\u000f"));
			sb.Append(string.Format(CS.m3("\v\u0439\v\b\b"),strLink));
			sb.Append(CS.m3("\v\u048d\u000e\u000f"));
			sb.Append(CS.m3("\v\u048d\u000e\u000f"));
			// Each tag argument must contain a '|', because GetPropertySection splits it and reads
			// the part after the first bar. A tag without one throws.
			sb.Append(this.GetPropertySection(IsPostBack,CS.m3("\v\u044b\t\u0015\u000f"),Right,strRight,strParam));
			sb.Append(this.GetPropertySection(IsPostBack,CS.m3("\v\u044b\t\u0016\u000f"),Style,strStyle,strResult));
			sb.Append(this.GetPropertySection(IsPostBack,CS.m3("\v\u044b\b\u0015\u000f"),Form,strForm,strCheck));
			sb.Append(this.GetPropertySection(IsPostBack,CS.m3("\v\u044b\b\u0016\u000f"),Text,strText,strOption));
			sb.Append(this.GetPropertySection(IsPostBack,CS.m3("\v\u044b\b\u0017\u000f"),Upload,strUpload,strAttach));
			return sb.ToString();
		}
		private string GetPropertySection(bool blHas,string strTag,TempClear tmpClear,string strContent,string strParam)
		{
			StringBuilder sb=new StringBuilder();
			// The part before the first bar becomes the name used in the formatted fields, and the
			// part after it is the shown caption. Any further bars are ignored.
			string[] tagArray=strTag.Split(new char[]
			{
				'|'
			});
			string strShowTag=tagArray[1];
			strTag=tagArray[0];
			string strbyte=string.Empty;
			string strori=string.Empty;
			string strIsBackup=string.Empty;
			string strnums=string.Empty;
			// The four values are read only on post-back. Each is taken from strParam by key and
			// lowercased, and the declaration built from its key and value is cut out of
			// strContent. This way the content shown later does not repeat what the fields already
			// hold. Without post-back all four values stay empty.
			if(blHas!=false)
			{
				strbyte=tmpClear.SecondClear(strParam,CS.m3("\v\u0431\t\u0015")).ToString().ToLower();
				strContent=this.RemoveDeclaration(strContent,CS.m3("\v\u0473\v")+strbyte+CS.m3("\v\u048d\n"));
				strori=tmpClear.SecondClear(strParam,CS.m3("\v\u0432\t\u0015")).ToString().ToLower();
				strContent=this.RemoveDeclaration(strContent,CS.m3("\v\u046e\b")+strori+CS.m3("\v\u048d\n"));
				strIsBackup=tmpClear.SecondClear(strParam,CS.m3("\v\u0414\t\u0017")).ToString().ToLower();
				strContent=this.RemoveDeclaration(strContent,CS.m3("\v\u043a\u0015")+strIsBackup+CS.m3("\v\u048d\n"));
				strnums=tmpClear.SecondClear(strParam,CS.m3("\v\u0414\t\u0018")).ToString().ToLower();
				strContent=this.RemoveDeclaration(strContent,CS.m3("\v\u0426\t")+strnums+CS.m3("\v\u048d\n"));
			}
			sb.Append(CS.m3("\v\u0492\u0012\f"));
			sb.Append(string.Format(CS.m3("\v\u045c\u0015\b\b"),strShowTag));
			sb.Append(CS.m3("\v\u048f\u000e\t\u000f"));
			sb.Append(CS.m3("\v\u0457\u000e\n\u000f"));
			sb.Append(CS.m3("\v\u048d\u000e\u000f"));
			sb.Append(string.Format(CS.m3("\v\u045a\u0015\b\u0015\u0015\b\b"),strIsBackup,strTag));
			sb.Append(CS.m3("\v\u048f\u000e\t\u000f"));
			sb.Append(CS.m3("\v\u047c\u000e"));
			sb.Append(CS.m3("\v\u048d\u000e\u000f"));
			sb.Append(string.Format(CS.m3("\v\u045f\u0015\b\u0015\u0017\b\b"),strnums,strTag));
			sb.Append(CS.m3("\v\u048f\u000e\t\u000f"));
			sb.Append(CS.m3("\v\u044f\u000e\r"));
			sb.Append(string.Format(CS.m3("\v\u046d\u0013"),strTag));
			// The first entry is marked when strbyte is empty. Each later entry is marked only
			// when its constant equals strbyte, so a value that matches none of them marks
			// nothing.
			sb.Append(string.Format(CS.m3("\v\u0452\u0016\n"),(string.IsNullOrEmpty(strbyte)?CS.m3("\n"):string.Empty)));
			sb.Append(string.Format(CS.m3("\v\u0452\u0017\n"),(CS.m3("\v\u0466\u0016")==strbyte)?CS.m3("\n"):string.Empty));
			sb.Append(string.Format(CS.m3("\v\u0452\u0019\n"),(CS.m3("\v\u043b\n\f")==strbyte)?CS.m3("\n"):string.Empty));
			sb.Append(string.Format(CS.m3("\v\u0452\u001a\n"),(CS.m3("\v\u043b\n\r")==strbyte)?CS.m3("\n"):string.Empty));
			sb.Append(string.Format(CS.m3("\v\u0452\u001b\n"),(CS.m3("\v\u043b\n\u000e")==strbyte)?CS.m3("\n"):string.Empty));
			sb.Append(string.Format(CS.m3("\v\u0452\u0017\u001c\n"),(CS.m3("\v\u042a\n\u000f")==strbyte)?CS.m3("\n"):string.Empty));
			sb.Append(string.Format(CS.m3("\v\u0452\u0017\u001d\n"),(CS.m3("\v\u042a\n\u0010")==strbyte)?CS.m3("\n"):string.Empty));
			sb.Append(CS.m3("\v\u0457\u0011\f\n"));
			sb.Append(CS.m3("\v\u046b\bV"));
			// strori chooses the layout. If strori followed by the fixed suffix occurs inside this
			// fixed string, a three-entry choice is drawn with strori marked. Any other value is
			// written out through the alternate format together with strTag.
			string strCutImgHTML=CS.m3("\v\u046b\b\\");
			if(strCutImgHTML.IndexOf(strori+CS.m3("\v\u042f\n\u0011"))!=-1)
			{
				sb.Append(string.Format(CS.m3("\v\u0469\u0012\f"),strTag));
				sb.Append(string.Format(CS.m3("\v\u0452\u0016\n"),(string.IsNullOrEmpty(strori)?CS.m3("\n"):string.Empty)));
				sb.Append(string.Format(CS.m3("\v\u0452\u0017\u0012\n"),(CS.m3("\v\u0422\n\u0013")==strori)?CS.m3("\n"):string.Empty));
				sb.Append(string.Format(CS.m3("\v\u0452\u0017\u0014\n"),(CS.m3("\v\u0422\n\u0015")==strori)?CS.m3("\n"):string.Empty));
				sb.Append(CS.m3("\v\u0457\u0011\f\n"));
			}
			else
			{
				sb.AppendFormat(CS.m3("\v\u042f\u0011\b\f"),strori,strTag);
			}
			sb.Append(CS.m3("\v\u048d\u000e\u000f"));
			sb.Append(CS.m3("\v\u0492\u0012\f"));
			sb.Append(string.Format(CS.m3("\v\u0479\u0015\b\u0015\u0018\b"),strShowTag));
			sb.Append(CS.m3("\v\u048f\u000e\t\u000f"));
			sb.Append(CS.m3("\v\u0440\u001d\n\r"));
			// The content is filled in only on post-back. Otherwise the slot gets an empty string
			// but still carries strTag.
			sb.Append(string.Format(CS.m3("\v\u0457\u001e\n"),(blHas?strContent:string.Empty),strTag));
			sb.Append(CS.m3("\v\u048d\u000e\u000f"));
			sb.Append(CS.m3("\v\u048d\u000e\u000f"));
			sb.Append(CS.m3("\v\u048d\u000e\u000f"));
			return sb.ToString();
		}
		private string GetRightMarker()
		{
			return CS.m3("¯íÏÞÊô½");
		}
		/// <summary>
		/// Returns one of two fixed strings, chosen by blHas.
		/// </summary>
		private string GetRightMarker(bool blHas)
		{
			if(blHas)
			{
				return CS.m3("½óÍõÊÜÁ");
			}
			return CS.m3("½óÓõÊÂÁ");
		}
		private string GetRightScript()
		{
			return CS.m3("Òíáò¤ì)");
		}
		/// <summary>
		/// Reads one field that may carry a suffix term. It returns [0] a mode marker, [1] the
		/// rendered field, [2] tmpLink with the field's declaration removed, and [3] the matched
		/// term or the raw label. replaceArray must be at least as long as searchArray.
		/// </summary>
		private string[] GetUnitValue(bool blHas,bool blFile,TempClear tmpClear,string tmpDir,string tmpText,string tmpLink,string[] searchArray,string[] replaceArray)
		{
			if(blHas)
			{
				string tmpLabel=tmpClear.SecondClear(tmpDir,tmpText).ToString();
				string tmpValue=string.Empty;
				string tmpText2=tmpLabel;
				string tmpReplace=string.Empty;
				// The first search term found anywhere in the label wins, and later terms are not
				// checked.
				for(int i=0;i<searchArray.Length;i++)
				{
					if(-1!=tmpLabel.IndexOf(searchArray[i]))
					{
						tmpValue=searchArray[i];
						tmpReplace=replaceArray[i];
						tmpText2=searchArray[i];
						break;
					}
				}
				tmpLink=this.RemoveDeclaration(tmpLink,string.Format(CS.m3("½óÍõÊÂÁ³í©¦±®³ÖÓ¡"),tmpText,tmpLabel));
				StringBuilder sbOption=new StringBuilder();
				// Strips every term that occurs in the label and builds the entry list from all
				// pairs. Example with terms px and em: the label "12px" gives tmpValue "px" in the
				// first loop and becomes "12" here.
				for(int i=0;i<searchArray.Length;i++)
				{
					if(-1!=tmpLabel.Trim().IndexOf(searchArray[i]))
					{
						tmpLabel=tmpLabel.Replace(searchArray[i],string.Empty).Trim();
					}
					sbOption.Append(string.Format(CS.m3("\u000f???"),searchArray[i],replaceArray[i]));
				}
				// TryParse leaves tmpNum at 0 on failure. Because && binds before ||, the test
				// means: the label equals the fixed constant, or it is a nonzero integer, or it is
				// empty. "12" parses to 12 and takes the first return. "auto" or "0" gives 0 and
				// falls through to the second marker unless the label equals the constant.
				int tmpNum=0;
				int.TryParse(tmpLabel,out tmpNum);
				if(CS.m3("\n")==tmpLabel||(CS.m3("\n")!=tmpLabel&&tmpNum!=0||string.IsNullOrEmpty(tmpLabel)))
				{
					if(blFile)
					{
						tmpLabel=string.Format(CS.m3(""),tmpLabel,tmpValue,tmpReplace,sbOption.ToString());
					}
					else
					{
						// With no file and no matched term, the label is formatted without a value
						// or a replacement.
						if(!string.IsNullOrEmpty(tmpValue))
						{
							tmpLabel=string.Format(CS.m3(""),tmpLabel,tmpValue,tmpReplace,sbOption.ToString());
						}
						else
						{
							tmpLabel=string.Format(CS.m3("\u0015"),tmpLabel,sbOption.ToString());
						}
					}
					string[] r=new string[4];
					r[0]=CS.m3("¡ìÏÍíÅê¨");
					r[1]=tmpLabel;
					r[2]=tmpLink;
					r[3]=tmpText2;
					return r;
				}
				string[] r2=new string[4];
				r2[0]=CS.m3("¤ìçíìáÏ¡ì");
				r2[1]=tmpLabel;
				r2[2]=tmpLink;
				r2[3]=tmpText2;
				return r2;
			}
			else
			{
				// Without post-back the field starts blank and every pair is listed. searchArray
				// must not be empty, because its first term is read and the last character of the
				// joined list is removed.
				StringBuilder sbOption=new StringBuilder();
				string tmpValue=searchArray[0];
				string tmpDir2=string.Empty;
				for(int i=0;i<searchArray.Length;i++)
				{
					sbOption.Append(string.Format(CS.m3("\u0013"),searchArray[i],replaceArray[i]));
				}
				sbOption=sbOption.Remove(sbOption.Length-1,1);
				if(blFile)
				{
					// For files no default term is returned, so r3[3] is empty. Otherwise r3[3] is
					// the first search term.
					tmpValue=string.Empty;
					tmpDir2=string.Format(CS.m3("\u0016"),sbOption.ToString());
				}
				else
				{
					tmpDir2=string.Format(CS.m3("ÕÍµÓÊ"),sbOption.ToString());
				}
				string[] r3=new string[4];
				r3[0]=CS.m3("¡ìÏÍíÅê¨");
				r3[1]=tmpDir2;
				r3[2]=tmpLink;
				r3[3]=tmpValue;
				return r3;
			}
		}
		/// <summary>
		/// Like GetUnitValue, but the label must equal a search term, ignoring case and surrounding
		/// spaces. The matched term is left out of the option list so it is not offered twice.
		/// </summary>
		private string[] GetChoiceValue(bool blHas,bool blFile,TempClear tmpClear,string tmpDir,string tmpText,string tmpLink,string[] searchArray,string[] replaceArray)
		{
			if(blHas)
			{
				string tmpLabel=tmpClear.SecondClear(tmpDir,tmpText).ToString();
				string tmpText2=tmpLabel;
				string tmpValue=string.Empty;
				tmpLink=this.RemoveDeclaration(tmpLink,string.Format(CS.m3("½óÍõÊÂÁ³í©¦±®³ÖÓ¡"),tmpText,tmpLabel));
				StringBuilder sbOption=new StringBuilder();
				// Matching is exact after the label is trimmed and lowercased. On a match,
				// tmpText2 and tmpValue take the replacement rather than the search term. The loop
				// does not stop, so with duplicate terms the last match wins. Example: label "
				// Bold " against the term "bold" with replacement "700" yields "700".
				for(int i=0;i<searchArray.Length;i++)
				{
					if(tmpLabel.Trim().ToLower()==searchArray[i].ToLower())
					{
						tmpText2=replaceArray[i];
						tmpValue=replaceArray[i];
					}
					else
					{
						sbOption.Append(string.Format(CS.m3("\u000f???"),searchArray[i],replaceArray[i]));
					}
				}
				// A match or an empty label takes the first marker. Any unmatched non-empty label
				// falls to the same second marker that GetUnitValue uses, with the label kept as
				// read.
				if(!string.IsNullOrEmpty(tmpValue)||string.IsNullOrEmpty(tmpLabel))
				{
					if(blFile)
					{
						tmpLabel=string.Format(CS.m3("¡ìÒîÕ®¤¬¡"),tmpLabel,tmpValue,sbOption.ToString());
					}
					else
					{
						tmpLabel=string.Format(CS.m3("\u0015"),tmpLabel,sbOption.ToString());
					}
					string[] r=new string[4];
					r[0]=CS.m3("½ô½ìÒîÕ®¤¡");
					r[1]=tmpLabel;
					r[2]=tmpLink;
					r[3]=tmpText2;
					return r;
				}
				string[] r2=new string[4];
				r2[0]=CS.m3("¤ìçíìáÏ¡ì");
				r2[1]=tmpLabel;
				r2[2]=tmpLink;
				r2[3]=tmpText2;
				return r2;
			}
			else
			{
				// As in GetUnitValue, searchArray must not be empty here.
				string tmpValue=searchArray[0];
				StringBuilder sbOption=new StringBuilder();
				string tmpDir2=string.Empty;
				for(int i=0;i<searchArray.Length;i++)
				{
					sbOption.Append(string.Format(CS.m3("\u0013"),searchArray[i],replaceArray[i]));
				}
				sbOption=sbOption.Remove(sbOption.Length-1,1);
				if(blFile)
				{
					tmpValue=string.Empty;
					tmpDir2=string.Format(CS.m3("ÕÍµÓÊ"),sbOption.ToString());
				}
				else
				{
					tmpDir2=string.Format(CS.m3("½ô½ìÒîÕ§¡"),sbOption.ToString());
				}
				string[] r3=new string[4];
				r3[0]=CS.m3("½ô½ìÒîÕ®¤¡");
				r3[1]=tmpDir2;
				r3[2]=tmpLink;
				r3[3]=tmpValue;
				return r3;
			}
		}
		/// <summary>
		/// Both paths return tmpValue in [0] and a fixed constant in [3]. Only with blHas is the
		/// label read into [1] and its declaration removed from tmpLink.
		/// </summary>
		private string[] GetFixedValue(bool blHas,bool blFile,TempClear tmpClear,string tmpDir,string tmpText,string tmpValue,string tmpLink)
		{
			if(blHas)
			{
				string tmpLabel=tmpClear.SecondClear(tmpDir,tmpText).ToString();
				tmpLink=this.RemoveDeclaration(tmpLink,string.Format(CS.m3("½óÍõÊÂÁ³í©¦±®³ÖÓ¡"),tmpText,tmpLabel));
				string[] r=new string[4];
				r[0]=tmpValue;
				r[1]=tmpLabel;
				r[2]=tmpLink;
				r[3]=CS.m3("\u000f");
				return r;
			}
			string[] r2=new string[4];
			r2[0]=tmpValue;
			r2[1]=string.Empty;
			r2[2]=tmpLink;
			r2[3]=CS.m3("\u000f");
			return r2;
		}
		/// <summary>
		/// Cuts the first accepted occurrence of strVal out of strParam and returns the remaining
		/// text, or returns strParam unchanged when no occurrence is accepted. Each character of
		/// strParam is lowercased and compared with strVal as given, so strVal must be lowercase to
		/// match. Spaces in strParam between matched characters are skipped, and any other mismatch
		/// ends that attempt.
		/// </summary>
		private string RemoveDeclaration(string strParam,string strVal)
		{
			int intParamLen=strParam.Length;
			int intParamIndex=-1;
			int intParamEnd=-1;
			string newStylefileContent=string.Empty;
			for(int i=0;i<intParamLen;i++)
			{
				char c=strParam[i];
				// Example: strVal "a:b;" in "X A : b; Y" matches from index 2 to 8, skipping both
				// spaces. The result is "X " followed by " Y".
				if(c.ToString().ToLower()==strVal[0].ToString())
				{
					int m=1;
					if(i+1<intParamLen)
					{
						for(int j=i+1;j<intParamLen;j++)
						{
							char c2=strParam[j];
							if(c2.ToString().ToLower()==strVal[m].ToString())
							{
								m++;
							}
							else
							{
								if(strParam[j]!=' ')
								{
									break;
								}
							}
							if(m==strVal.Length)
							{
								intParamIndex=i;
								intParamEnd=j+1;
								break;
							}
						}
						if(intParamIndex!=-1)
						{
							bool isNoteItem=true;
							if(i>0)
							{
								// A match preceded by this fixed character is rejected, and the
								// scan goes on from the next start position.
								if(strParam[i-1].ToString()==CS.m3("S"))
								{
									isNoteItem=false;
									intParamIndex=-1;
								}
							}
							if(isNoteItem)
							{
								if(intParamIndex>0)
								{
									newStylefileContent+=strParam.Substring(0,intParamIndex);
								}
								// When the match runs to the end of the input, only the text
								// before it is kept.
								if(intParamEnd>=intParamLen)
								{
									break;
								}
								newStylefileContent+=strParam.Substring(intParamEnd,intParamLen-intParamEnd);
								break;
							}
						}
					}
				}
			}
			if(intParamIndex==-1)
			{
				newStylefileContent=strParam;
			}
			return newStylefileContent;
		}
		/// <summary>
		/// Returns an empty string when the rule text passes, and otherwise the message of the
		/// first check that fails. Null or empty input passes.
		/// </summary>
		private string CheckRuleCode(string cont)
		{
			if(string.IsNullOrEmpty(cont))
			{
				return string.Empty;
			}
			// Two constants are stripped, backslashes become forward slashes, and two more
			// constants are removed. None of these affects the counts below.
			cont=cont.Replace(CS.m3("\\Ë"),string.Empty).Replace(CS.m3("])Ô"),string.Empty);
			cont=cont.Replace('\\','/');
			cont=cont.Replace(CS.m3("#\u0006PØ"),string.Empty);
			cont=cont.Replace(CS.m3("_¤É"),string.Empty);
			int starNum=StringHelper.GetCount(cont,CS.m3("#\u0006a"));
			int endNum=StringHelper.GetCount(cont,CS.m3("{@U"));
			// The two counted tokens must occur equally often.
			if(starNum!=endNum)
			{
				return CS.m3("¨±­\u0006ìÍMÄFì½½\u0011°²\u0004çìÂìáÏ¡º±³®´ìÉô");
			}
			int strNum=StringHelper.GetCount(cont,CS.m3("2Bô½ò"));
			// These two tokens must each appear an even number of times, and zero is allowed.
			if(strNum!=0&&strNum%2!=0)
			{
				return CS.m3("ÏÔ¨Ê§ïõÊXÓõÊÉÀQË´·ëÉßòÍîÓßìÍ¨");
			}
			int strNum2=StringHelper.GetCount(cont,CS.m3("4@îã½³ç½"));
			if(strNum2!=0&&strNum2%2!=0)
			{
				return CS.m3("ÏÔ¨Ê×UË´·ëÉßòÍîÓßìÍ¨");
			}
			if(cont.IndexOf(CS.m3("ÓßíõÊñÉ²ìáÏçïÊÊçÏìÍíçÊ"))!=-1)
			{
				return CS.m3("Ïíº³ìíó\u001aÊÉíò­Éìñ\u0013");
			}
			if(!string.IsNullOrEmpty(cont))
			{
				// Compares the first and last single characters of the text with the counted
				// tokens.
				if(cont.Substring(0,1)==CS.m3("#\u0006a")||cont.Substring(0,1)==CS.m3("{@U")||cont.Substring(cont.Length-1,1)==CS.m3("#\u0006a"))
				{
					return CS.m3("Ï°«º¡úÛ[ÏçïÉ®óÍñÚ²±½ö¤æÐµåÌÄ°È¡Û");
				}
			}
			if(!string.IsNullOrEmpty(cont))
			{
				// After trimming, the final character must equal the second counted token.
				if(cont.Trim()[cont.Trim().Length-1].ToString()!=CS.m3("{@U"))
				{
					return CS.m3("Ï°«º¡úÚ{ÏçïÉ®óÍñÚ²±½ö¤æÐµåÌÄ°È¡Ú");
				}
			}
			return string.Empty;
		}
		/// <summary>
		/// Rejects the text at once if any of four constants occurs anywhere in it. It then runs
		/// the same normalization, parity checks and forbidden-text check as CheckRuleCode, but not
		/// the balance or edge checks.
		/// </summary>
		private string CheckStyle(string cont)
		{
			if(-1!=cont.IndexOf(CS.m3("\\Ë"))||-1!=cont.IndexOf(CS.m3("])Ô"))||-1!=cont.IndexOf(CS.m3("{@U"))||-1!=cont.IndexOf(CS.m3("#\u0006a")))
			{
				return CS.m3("ÉìÊÉÉö«¨¢®æê×Ë!®æê×\fÏ~ú¨ÏÍíå½Ê.­ÓßéÜò×Ë!®æê×V");
			}
			cont=cont.Replace(CS.m3("\\Ë"),string.Empty).Replace(CS.m3("])Ô"),string.Empty);
			cont=cont.Replace('\\','/');
			cont=cont.Replace(CS.m3("#\u0006PØ"),string.Empty);
			cont=cont.Replace(CS.m3("_¤É"),string.Empty);
			int strNum=StringHelper.GetCount(cont,CS.m3("2Bô½ò"));
			if(strNum!=0&&strNum%2!=0)
			{
				return CS.m3("ÉìÊÉÉö«¨¢®æêXÓõÊÉÀQË´·ëÉßòÍîÓßìÍ¨x|d¨±­\u0006ìÍMÄFì½½çê§îáç±MÄFéì´®çåÉÚ");
			}
			int strNum2=StringHelper.GetCount(cont,CS.m3("4@îã½³ç½"));
			if(strNum2!=0&&strNum2%2!=0)
			{
				return CS.m3("ÉìÊÉÉö«¨¢®æê×UË´·ëÉßòÍîÓßìÍ¨x|d¨±­\u0006ìÍMÄFì½½çê§îáç±MÄFéì´®çåÉÚ");
			}
			if(cont.IndexOf(CS.m3("ÓßíõÊñÉ²ìáÏçïÊÊçÏìÍíçÊ"))!=-1)
			{
				return CS.m3("ÉìÊÉÉö«¨¢®æêÏíº³ìíóÊÉíò­ÊÉíòMÄFéÉ¤³í°°¤×\u000f");
			}
			return string.Empty;
		}
		/// <summary>
		/// Writes one declaration, built from a prefix, span, separator, strValue and terminator,
		/// into cont and returns the result.
		/// </summary>
		private string SetRule(bool IsPostBack,string cont,string span,string strValue,string tmpText)
		{
			TextManager txt=new TextManager();
			span=span.ToLower();
			// span is lowercased, and span followed by either of two alternative constants is
			// rewritten as span plus the separator. The search for an existing declaration below
			// then only has to find one spelling.
			cont=cont.Replace(span+CS.m3("!¥"),span+CS.m3("\\Ë")).Replace(span+CS.m3("Ê¨"),span+CS.m3("\\Ë"));
			if(IsPostBack)
			{
				// On post-back with no tmpText, the declaration is appended even when strValue is
				// empty.
				if(string.IsNullOrEmpty(tmpText))
				{
					string[] strParts=new string[6];
					strParts[0]=cont;
					strParts[1]=CS.m3("\\a");
					strParts[2]=span;
					strParts[3]=CS.m3("\\Ë");
					strParts[4]=strValue;
					strParts[5]=CS.m3("])Ô");
					cont=string.Concat(strParts);
				}
				else
				{
					// With tmpText, the new declaration is passed to Zero on the TempClear that
					// Test returns for tmpText. An empty strValue leaves cont unchanged.
					if(!string.IsNullOrEmpty(strValue))
					{
						TempClear itmpClear=txt.Test(cont,tmpText,CS.m3("\\Ë"));
						string[] strZeroParts=new string[5];
						strZeroParts[0]=CS.m3("\\a");
						strZeroParts[1]=span;
						strZeroParts[2]=CS.m3("\\Ë");
						strZeroParts[3]=strValue;
						strZeroParts[4]=CS.m3("])Ô");
						cont=itmpClear.Zero(string.Concat(strZeroParts)).ToString();
					}
				}
			}
			else
			{
				// Outside post-back, an existing declaration for span is rewritten through
				// FristClear. When tmpText is given and strValue is empty, FristClear gets an
				// empty string and true instead.
				if(-1!=cont.IndexOf(span+CS.m3("\\Ë")))
				{
					if(string.IsNullOrEmpty(tmpText))
					{
						cont=txt.Test(cont,span,CS.m3("\\Ë")).FristClear(span+CS.m3("\\Ë")+strValue+CS.m3("])Ô")).ToString();
					}
					else
					{
						if(string.IsNullOrEmpty(strValue))
						{
							cont=txt.Test(cont,span,CS.m3("\\Ë")).FristClear(string.Empty,true).ToString();
						}
						else
						{
							cont=txt.Test(cont,span,CS.m3("\\Ë")).FristClear(span+CS.m3("\\Ë")+strValue+CS.m3("])Ô")).ToString();
						}
					}
				}
				else
				{
					// With no existing declaration, an empty value leaves cont unchanged.
					// Otherwise the declaration is appended or placed through Zero, as on
					// post-back.
					if(!string.IsNullOrEmpty(strValue))
					{
						if(string.IsNullOrEmpty(tmpText))
						{
							string[] strParts2=new string[6];
							strParts2[0]=cont;
							strParts2[1]=CS.m3("\\a");
							strParts2[2]=span;
							strParts2[3]=CS.m3("\\Ë");
							strParts2[4]=strValue;
							strParts2[5]=CS.m3("])Ô");
							cont=string.Concat(strParts2);
						}
						else
						{
							TempClear itmpClear2=txt.Test(cont,tmpText,CS.m3("\\Ë"));
							string[] strZeroParts2=new string[5];
							strZeroParts2[0]=CS.m3("\\a");
							strZeroParts2[1]=span;
							strZeroParts2[2]=CS.m3("\\Ë");
							strZeroParts2[3]=strValue;
							strZeroParts2[4]=CS.m3("])Ô");
							cont=itmpClear2.Zero(string.Concat(strZeroParts2)).ToString();
						}
					}
				}
			}
			return cont;
		}
		/// <summary>
		/// Serializes pairs with the entry for conn first. The first pair whose key equals conn
		/// supplies the state, and every other pair follows in list order.
		/// </summary>
		private string GetRuleList(List<string[]> arrList,string conn)
		{
			StringBuilder sbList=new StringBuilder();
			string tmpState=string.Empty;
			foreach(string[] tmp in arrList)
			{
				if(tmp[0]==conn)
				{
					tmpState=tmp[1];
					break;
				}
			}
			// A null conn opens the list with a bare '['.
			if(conn!=null)
			{
				sbList.Append(string.Format(CS.m3("%a|Û(s|^½óÉìÊ|Û(s|"),conn,tmpState));
			}
			else
			{
				sbList.Append('[');
			}
			// An empty list gets one fixed entry instead of pairs.
			if(arrList.Count==0)
			{
				sbList.Append(CS.m3("%a|Û(s|]s±²¼ìÊßìÍÃá®çêÅäMÄFéÉ¤³í°°¤Ï°«ºË´·ëÉßòÍîÓßìÍ¨|Û(s|sxd®±«­Æî®æê¹:sk¨²­½ö¤æÐµåÌÄ°È¡×"));
			}
			else
			{
				foreach(string[] item in arrList)
				{
					// Every pair keyed by conn is skipped here, including duplicates after the
					// first.
					if(!(item[0]==conn))
					{
						sbList.Append(string.Format(CS.m3("%a|Û(s|"),item[0],item[1]));
					}
				}
			}
			// Drops the final character left by the last appended piece before the closing bracket
			// is added.
			sbList=sbList.Remove(sbList.Length-1,1);
			sbList.Append(']');
			return sbList.ToString();
		}
		public string Name
		{
			get
			{
				// The display name is the localized text for the key held in pluginKey.
				return this.GetNodeName(this.pluginKey);
			}
		}
		public void Update(string version)
		{
		}
		public void Install()
		{
		}
		public void Uninstall()
		{
		}
		/// <summary>
		/// Only the constructor runs, and the Lang instance is not kept.
		/// </summary>
		public void SetCulture(string lang)
		{
			new Lang(lang);
		}
		public string GetNodeName(string nodeKey)
		{
			return Lang.Get(nodeKey);
		}
		public LangList GetNodeList()
		{
			Lang lang=new Lang();
			return lang.GetList();
		}
		public RightsList RegRights()
		{
			// Registers four access rights under the key held in pluginKey.
			return new RightsList
			{
				new Rights(this.pluginKey,CS.m3("\t"),CS.m3("\\MÄFðà®Û")),new Rights(this.pluginKey,CS.m3("\t"),CS.m3("\\ßìÍñìê¶Ï")),new Rights(this.pluginKey,CS.m3("\f"),CS.m3("\\ßìÍñìê¶ê±çë")),new Rights(this.pluginKey,CS.m3("\t"),CS.m3("\\ßìÍñìê¶É³Õ´"))
			};
		}
		/// <summary>
		/// No topbar channels are registered, so callers get null rather than an empty list.
		/// </summary>
		public ChannelList RegTopbarChannel()
		{
			return null;
		}
		/// <summary>
		/// Returns four toolbar nodes, each captioned through GetNodeName, and the third argument
		/// is null for every node.
		/// </summary>
		public ChannelList RegToolbarChannel()
		{
			return new ChannelList
			{
				new ChannelNode(this.GetNodeName(CS.m3("\t")),CS.m3("\t®É«º±­«æ²"),null),new ChannelNode(this.GetNodeName(CS.m3("")),CS.m3("¯óÍõÊ·¼"),null),new ChannelNode(this.GetNodeName(CS.m3("\f")),CS.m3("#ÉÜð¬òÌàÊÊçÏXìÍîí½çêÆ¤²È®çêÔ"),null),new ChannelNode(this.GetNodeName(CS.m3("\t")),CS.m3("#ÉÜð¬òÌàÊÊçÏVçîìáÏùïÉìÊÊ±½ìõÉ¤×Ô"),null)
			};
		}
	}
}
