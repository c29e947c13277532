/*
 * Exception types for problems with a license code; each one derives from CodeError, so a single
 * handler can catch any of them.
 */
using System;

namespace License
{
	public class CodeError : Exception
	{
		public CodeError()
			:base()
		{}
	}

	public class CodeForNoneOfApplicationError : CodeError
	{
		public CodeForNoneOfApplicationError()
			:base()
		{ }
	}

	public class CodeChecksummError : CodeError
	{
		public CodeChecksummError()
			:base()
		{}
	}

	public class CodeTypeError : CodeError
	{
		public CodeTypeError()
			: base()
		{}
	}

}
