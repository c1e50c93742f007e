/*
 * A function whose value is the name of the section it was built with, read again at each
 * evaluation.
 */
using System;

namespace CYNEZA.DocFunctions
{
	public class SectionName : CYNEZA.DocModel.Function
	{
		CYNEZA.DocModel.Section m_section = null;

		public SectionName(CYNEZA.DocModel.Section section)
		{
			this.m_section = section;
		}

		public override object Evaluate()
		{
			return this.m_section.Name;
		}

		public override Type ReturnType()
		{
			return typeof (string);
		}
	}
}
