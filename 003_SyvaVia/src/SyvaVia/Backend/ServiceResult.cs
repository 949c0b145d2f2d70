/*
 * Models a backend result as an error list and, in the generic form, a value. Backend reads
 * Errors[0].Message from 400 responses.
 */
using System.Collections.Generic;
using System.Linq;

namespace SyvaVia.Backend
{
    public class ServiceResult
    {
        /// <summary>
        /// Created with the object, so Errors is never null and its Count can be checked directly.
        /// </summary>
        public ErrorList Errors { get; } = new ErrorList();
    }

    public class ServiceResult<TValue> : ServiceResult
    {
        public TValue? Value { get; set; }
    }

    public class ErrorList : List<ErrorResult>
    {
        /// <summary>
        /// Wraps a bare message in an ErrorResult, with Code left at 0.
        /// </summary>
        public void Add(string message)
        {
            base.Add(new ErrorResult { Message = message });
        }

        public void AddRange(IEnumerable<string> messages)
        {
            // Each message becomes its own ErrorResult, in the order given.
            base.AddRange(messages.Select(m => new ErrorResult { Message = m }));
        }
    }

    public class ErrorResult
    {
        public int Code { get; set; }

        public string Message { get; set; } = null!;

        public override string ToString() => Message;
    }

    public class ErrorResult<TData> : ErrorResult
    {
        public TData? Data { get; set; }
    }
}
