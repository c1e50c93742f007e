/*
 * Exception for a parameter with no default value; its message names the parameter and asks for a
 * default in the comment block.
 */
using System;


#region Helper Class
namespace CYNEZA.IQ.ASPivot
{
    public class NullParameterException : System.Exception
    {
        public NullParameterException(string parameterName) : base("The parameter '" + parameterName + "' does not have a default value. Please make sure that you define a default parameter value in the IQ comment block (or press refresh in the query builder to include the parameters.") 
        {
        }
    }
}
#endregion 
