using System.Linq;
using System.Text;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterFM.DesignWideResources.MFT
{
	/// <summary>
	/// This class helps with code generation.
	/// </summary>
	internal class CyCodeWriter
	{
		private StringBuilder m_sb;
		private int m_indent = 0;
		
		private readonly bool m_isConst;
		private readonly string m_const;
		
		public CyCodeWriter(StringBuilder sb, bool isConst)
		{
			m_sb = sb;
			
			m_isConst = isConst;
			// Every declaration and definition made by this writer gets the same "const " prefix,
			// so one writer produces either all-const or all-mutable C objects.
			m_const = m_isConst ? "const " : string.Empty;
		}
		
		public void AddHeaderVarDecl(string type, string varName)
		{
			m_sb.Append(new string('\t', m_indent));
			m_sb.Append("extern ").Append(m_const).Append(type).Append(" ").Append(varName);
			m_sb.Append(";").AppendLine();
		}
		
		public void AddHeaderIrqCallbackDecl(string irqDesc, string functName)
		{
			// The tabs are written before the blank line, so the indent lands on a line of its own
			// and the comment and declaration start at column zero.
			m_sb.Append(new string('\t', m_indent));
			m_sb.AppendLine();
			m_sb.AppendLine("/* User provided callback for " + irqDesc + " */");
			m_sb.AppendFormat("extern void {0}(void);", functName).AppendLine();
		}
		
		/// <summary>
		/// Opens a brace and raises the indent; each call must be paired with AddEndStruct, which
		/// lowers it again.
		/// </summary>
		public void AddStructImplStart(string type, string varName)
		{
			m_sb.Append(new string('\t', m_indent));
			m_sb.Append(m_const).Append(type).Append(" ").Append(varName).Append(" =").AppendLine();
			AddOpenBrace();
		}
		
		/// <summary>
		/// Adds a struct value with a comment and pads it appropriately.
		/// </summary>
		/// <param name="comment"></param>
		/// <param name="totalWidth">Total width up to comma, not including initial tabs</param>
		/// <param name="value"></param>
		public void AddStructImplValue(string comment, int totalWidth, string value)
		{
			string formatComment = "/* " + comment + " */";
			
			// Add spaces so next part (value and comma) line up consistently no matter how long comment is
			formatComment = formatComment.PadRight(totalWidth + 6, ' ');
			
			m_sb.Append(new string('\t', m_indent));
			m_sb.AppendFormat("{0}{1},", formatComment, value).AppendLine();
		}
		
		public void AddLine(string text, bool startAtCurrentTab = true)
		{
			if (startAtCurrentTab)
			{
				m_sb.Append(new string('\t', m_indent));
			}
			
			m_sb.AppendLine(text);
		}
		
		private void AddOpenBrace()
		{
			m_sb.Append(new string('\t', m_indent));
			m_sb.AppendLine("{");
			m_indent++;
		}
		
		public void AddEndStruct()
		{
			m_indent--;
			m_sb.Append(new string('\t', m_indent));
			m_sb.AppendLine("};");
		}
		
		public void AddVarImpl(string type, string varName, string value)
		{
			m_sb.Append(new string('\t', m_indent));
			m_sb.Append(m_const).Append(type).Append(" ").Append(varName);
			m_sb.Append(" = ").Append(value).Append(";").AppendLine();
		}
		
		/// <summary>
		/// For const output the address gets an explicit cast, giving for example "(T*)&amp;x";
		/// otherwise just "&amp;x".
		/// </summary>
		public string GetTextForAddressOf(string type, string value)
		{
			// const pointers (of form "const <NAME> * const <VAR>")
			// get defined as "const (<NAME>) * <VAR>" (make sure parentheses are there)
			string returned = m_isConst ? string.Format("({0}*)&", type) : "&";
			return returned + value;
		}
	}
}
