/*
 * Four internal exception types, one each for a missing database, cube, dimension or member; each
 * builds a fixed English message around the one name its constructor receives and adds no fields,
 * so callers tell them apart by type.
 */
using System;

namespace CYNEZA.Olap 
{

	#region DatabaseNotFoundException
	internal class DatabaseNotFoundException : Exception 
	{
		/// <summary>
		/// String concatenation turns a null name into nothing, so the message then reads "The
		/// database '' does not exist."
		/// </summary>
		internal DatabaseNotFoundException(string databaseName): base("The database '" + databaseName + "' does not exist.")
		{
			
		}
	}
	#endregion
	
	#region CubeNotFoundException
	internal class CubeNotFoundException : Exception 
	{
		internal CubeNotFoundException(string cubeName): base("The cube '" + cubeName + "' no longer exists in the database.")
		{
			
		}
	}
	#endregion

	#region DimensionNotFoundException
	internal class DimensionNotFoundException : Exception 
	{
		internal DimensionNotFoundException(string dimensionUniqueName): base("The dimension '" + dimensionUniqueName + "' no longer exists in the cube.")
		{
			
		}
	}
	#endregion

	#region MemberNotFoundException
	internal class MemberNotFoundException : Exception 
	{
		internal MemberNotFoundException(string memberUniqueName): base("The member '" + memberUniqueName + "' no longer exists in the cube.")
		{
			
		}
	}
	#endregion
}
