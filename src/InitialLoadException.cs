/*
 * Wraps the error from a first save attempt as the inner exception.
 */
using System;

namespace AvatarGalaxy
{
	public class InitialLoadException  : Exception
	{
		public InitialLoadException (Exception e) : base("An Error occured on initial attempt to save", e)
		{
		}
		
	}
}
