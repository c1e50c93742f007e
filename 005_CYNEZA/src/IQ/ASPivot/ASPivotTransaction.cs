/*
 * Gives ASPivotCommand an IDbTransaction to hold; Commit, Rollback and Dispose have empty bodies,
 * so nothing is ever grouped or undone.
 */
using System;
using Microsoft.ReportingServices.DataProcessing;


namespace CYNEZA.IQ.ASPivot
{
	/// <summary>
	/// Transaction object. Transactions are not supported, all members do nothing.
	/// </summary>
    public class ASPivotTransaction : IDbTransaction
    {
        void IDbTransaction.Commit()
        {
        }

        void IDbTransaction.Rollback()
        {
        }

        void IDisposable.Dispose()
        {
        }
    }
}
