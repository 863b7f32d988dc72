/*
 * Builds the parser registry from an XML file. Init clears all static state, loads the document
 * and passes each ParserConfiguration element to InitParsers, which sends every Parser child to
 * LoadParser. Each Parser element is flattened by GetNodeHash and turned into a CodeParser or
 * UnknownParser with a ParserConfig, then registered under each of its extensions. When a later
 * parser takes over an extension, the clash is recorded in Conflicts. GetParser, Parsers and
 * Conflicts read this static state, so Init must run first.
 */
using System;
using System.Collections;
using System.Xml;
using CodeCounter.Core.Parser;
using CodeCounter.Core.Parser.Implements;

namespace CodeCounter.Core.Common 
{
	/// <summary>
	/// Configuration 的摘要说明。
	/// </summary>
	public class Configuration 
	{
		/// <summary>
		/// Element names read from the configuration; XmlNode.Name and GetElementsByTagName compare
		/// them case-sensitively.
		/// </summary>
		private const string PARSER_ROOT_TAGNAME				= "ParserConfiguration";
		private const string PARSER_TAGNAME						= "Parser";
		private const string EXTENSION_TAGNAME					= "Extension";
		private const string BLOCKCOMMENTBEGIN_TAGNAME			= "BlockCommentBegin";
		private const string BLOCKCOMMENTEND_TAGNAME			= "BlockCommentEnd";
		private const string LINECOMMENTBEGIN_TAGNAME			= "LineCommentBegin";
		private const string CONTINUELINEMARK_TAGNAME			= "ContinueLineMark";
		private const string NORMALSTRINGBEGIN_TAGNAME			= "NormalStringBegin";
		private const string NORMALSTRINGEND_TAGNAME			= "NormalStringEnd";
		private const string TRANSFERREDMEANING_TAGNAME			= "TransferredMeaning";
		private const string PURESTRINGBEGIN_TAGNAME			= "PureStringBegin";
		private const string PURESTRINGEND_TAGNAME				= "PureStringEnd";
		private const string NEWLINE_TAGNAME					= "NewLine";
		/// <summary>
		/// 保存所有的解析器
		/// </summary>
		private static Hashtable parserHash;
		/// <summary>
		/// Every parser built, in document order, even one whose extensions were all taken over by
		/// later parsers.
		/// </summary>
		private static ArrayList parserList;
		/// <summary>
		/// Each entry is a string[2] of an extension as written and a parser's language.
		/// </summary>
		private static IList		conflicts;
		/// <summary>
		/// Uppercase extension keys whose first-registered parser already has its conflicts entry;
		/// reset for each ParserConfiguration element.
		/// </summary>
		private static Hashtable	firstConfilictHash;	// 最先加载的冲突后缀名
		/// <summary>
		/// 加载全部解析器配置
		/// </summary>
		/// <param name="configFile"></param>
		public static void Init(string configFile)
		{
			// Each call creates new collections, so a second Init discards earlier parsers instead
			// of merging with them; firstConfilictHash is reset later, in InitParsers.
			parserHash   = new Hashtable();
			parserList   = new ArrayList();
			conflicts    = new ArrayList();
			XmlDocument doc = new XmlDocument();
			doc.Load(configFile);
			// Matches ParserConfiguration elements at any depth, and handles each one as its own
			// group.
			XmlNodeList parserNodeList = doc.GetElementsByTagName(PARSER_ROOT_TAGNAME);
			if (parserNodeList!=null) {
				foreach (XmlNode parserNode in parserNodeList) {
					InitParsers(parserNode);
				}
			}
		}
		/// <summary>
		/// 加载全部解析器配置
		/// </summary>
		/// <param name="node"></param>
		private static void InitParsers(XmlNode node)
		{
			firstConfilictHash = new Hashtable();
			foreach (XmlNode childNode in node.ChildNodes) {
				if (childNode.Name==PARSER_TAGNAME) {
					LoadParser(childNode);
				}
			}
		}

		/// <summary>
		/// 加载解析器
		/// </summary>
		/// <param name="node"></param>
		private static void LoadParser(XmlNode node)
		{
			Hashtable nodeHash = GetNodeHash(node);
			ArrayList extensionList = nodeHash[EXTENSION_TAGNAME] as ArrayList;
			// A Parser element with no Extension child, or no known Type, is skipped entirely and
			// never reaches Parsers.
			if (extensionList!=null) {
				// 必须要有后缀名列表
				IParser parser = LoadParser(nodeHash);
				if (parser==null) {
					return;
				}
				string upperCaseExtension;
				foreach (string extension in extensionList) {
					upperCaseExtension = extension.Trim().ToUpper();
					// Example: A then B both list ".h". B's clash adds {".h", A's language} and
					// then {".h", B's language}. A third parser C adds only its own pair, and ".H"
					// ends up mapped to C.
					if (parserHash[upperCaseExtension]!=null) {
						if (firstConfilictHash[upperCaseExtension]==null) {
							firstConfilictHash[upperCaseExtension] = upperCaseExtension;
							conflicts.Add(new string[2] {extension,((IParser)parserHash[upperCaseExtension]).Language});
						}
						conflicts.Add(new string[2] {extension,parser.Language});
					}
					parserHash[upperCaseExtension] = parser;
				}
				parserList.Add(parser);
			}
		}
		/// <summary>
		/// 加载解析器
		/// </summary>
		/// <param name="nodeHash"></param>
		/// <returns></returns>
		private static IParser LoadParser(Hashtable nodeHash)
		{
			// Only the first Type value counts, and it is compared case-sensitively, so "code"
			// matches neither branch.
			ArrayList type = nodeHash["Type"] as ArrayList;
			// 必须要有 Type
			if (type==null) {
				return null;
			}
			IParser parser = null;
			if (type[0].ToString()=="Code") {
				parser = new CodeParser(LoadParserConfig(nodeHash));
			} else if (type[0].ToString()=="Unknown") {
				parser = new UnknownParser(LoadParserConfig(nodeHash));
			}
			if (parser!=null) {
				// With several Name elements the first one is the language; with none, the
				// language is "Unknown".
				string[] names = LoadArray(nodeHash,"Name");
				if (names!=null) {
					parser.Language = names[0];
				} else {
					parser.Language = "Unknown";
				}
			}
			return parser;
		}
		/// <summary>
		/// 通过 XmlNode生成 ParserConfig
		/// </summary>
		/// <param name="nodeHash"></param>
		/// <returns></returns>
		private static ParserConfig LoadParserConfig(Hashtable nodeHash)
		{
			ParserConfig parserConfig   = new ParserConfig();
			parserConfig.ContinueLineMark        = LoadArray(nodeHash,CONTINUELINEMARK_TAGNAME);
			parserConfig.BlockCommentBegin  = LoadArray(nodeHash,BLOCKCOMMENTBEGIN_TAGNAME);
			parserConfig.BlockCommentEnd    = LoadArray(nodeHash,BLOCKCOMMENTEND_TAGNAME);
			parserConfig.LineComment        = LoadArray(nodeHash,LINECOMMENTBEGIN_TAGNAME);
			// A parser whose config has no NewLine element gets null, like the other tags.
			parserConfig.NewLine            = GetNewLines(LoadArray(nodeHash,NEWLINE_TAGNAME));
			parserConfig.NormalStringBegin  = LoadArray(nodeHash,NORMALSTRINGBEGIN_TAGNAME);
			parserConfig.NormalStringEnd    = LoadArray(nodeHash,NORMALSTRINGEND_TAGNAME);
			parserConfig.PureStringBegin    = LoadArray(nodeHash,PURESTRINGBEGIN_TAGNAME);
			parserConfig.PureStringEnd      = LoadArray(nodeHash,PURESTRINGEND_TAGNAME);
			parserConfig.TransferredMeaning = LoadArray(nodeHash,TRANSFERREDMEANING_TAGNAME);
			// Extensions keeps each text as written, untrimmed, while the parserHash keys are
			// trimmed and uppercased.
			parserConfig.Extensions		    = LoadArray(nodeHash,EXTENSION_TAGNAME);
			return parserConfig;
		}
		/// <summary>
		/// 换行符转换
		/// </summary>
		/// <param name="list"></param>
		/// <returns></returns>
		private static string[] GetNewLines(string[] list)
		{
			// Rewrites the array in place; a null list is returned as null.
			for (int index=0;list!=null && index<list.Length;index++) {
				list[index]    = GetNewLine(list[index]);
			}
			return list;
		}
		/// <summary>
		/// 换行符转换
		/// </summary>
		/// <param name="number"></param>
		/// <returns></returns>
		private static string GetNewLine(string number)
		{
			try {
				// The 0x prefix is optional and may be upper or lower case; the rest is always
				// read as hexadecimal, so "0D" and "0x0D" give the same character.
				if ( number.ToUpper().StartsWith("0X") ) {
					number	= number.Substring(2,number.Length-2);
				}
				int i	= int.Parse( number,System.Globalization.NumberStyles.HexNumber);
				// 取第一位不为空的字符
				char[] c = new char[4];
				// Splits the value into bytes, lowest first, and keeps them up to the highest
				// nonzero byte: 0x0A0D gives c = {0x0D, 0x0A, 0, 0}, so the result is carriage
				// return followed by line feed.
				for(int j=0; j<4; j++)
					c[j] = (char)((i>>(8*j))&0xff);

				for(int j=3; j>=0; j--) {
					if(c[j]!=0) {
						return new string(c,0,j+1);
					}
				}
				return "\0";
			} catch {
				// Empty or non-hex text, or more than eight hex digits, falls back to
				// Environment.NewLine.
				return Environment.NewLine;
			}
		}

		/// <summary>
		/// 生成 string[]
		/// </summary>
		/// <param name="nodeHash"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		private static string[] LoadArray(Hashtable nodeHash,string key)
		{
			ArrayList list = nodeHash[key] as ArrayList;
			if (list!=null) {
				return (string[])list.ToArray(typeof(string));
			} else {
				return null;
			}
		}

		/// <summary>
		/// 获取节点 name列表
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		private static Hashtable GetNodeHash(XmlNode node)
		{
			Hashtable hashTable = new Hashtable();
			// Every child node is grouped by its Name, text and comment nodes included, so
			// repeated tags collect in order: three Extension elements give a list of three.
			foreach (XmlNode childNode in node.ChildNodes) {
				if (hashTable[childNode.Name]==null) {
					hashTable[childNode.Name] = new ArrayList();
				}
				((ArrayList)hashTable[childNode.Name]).Add(childNode.InnerText);
			}
			return hashTable;
		}
		public static IParser GetParser(string extention )
		{
			// The extension is trimmed and uppercased to match the keys. Returns null for an
			// unregistered extension, and needs Init first and a non-null argument.
			return parserHash[extention.Trim().ToUpper()] as IParser;
		}
		public static IList Parsers
		{
			get { return parserList; }
		}
		public static IList Conflicts
		{
			get { return conflicts; }
		}
	}
}
