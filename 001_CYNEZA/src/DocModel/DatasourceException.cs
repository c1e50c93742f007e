using System;

namespace CYNEZA.DocModel
{
    /// <summary>
    /// Исключение, возникающее при невозможности получить источник данных
    /// </summary>
    public class DatasourceException : Exception
    {
        /// <summary>
        /// Признак игнорирования ошибки
        /// </summary>
        public bool IgnoreErrors;

        /// <summary>
        /// The exception carries no message or inner exception, only the flag telling the handler
        /// whether generation may continue past this failure.
        /// </summary>
        public DatasourceException(bool ignoreErrors)
        {
            IgnoreErrors = ignoreErrors;
        }
    }
}
