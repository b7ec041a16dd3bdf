/*
 * Shapes a send-SMS reply: a status and reason wrap a result with request and failure totals. It
 * holds per-mobile received entries with transaction id, status and reason, untyped failed
 * entries, and the send date and time zone as strings.
 */
using System.Collections.Generic;

namespace SelteVex.Model
{
    public class SmsResponse
    {
        public int status { get; set; }
        public string reason { get; set; }
        public SmsResult result { get; set; }
    }

    public class SmsResult
    {
        public int totalRequest { get; set; }
        public int totalFailed { get; set; }
        public List<SmsReceivedRequest> receivedRequests { get; set; }
        public List<object> failedRequests { get; set; }
        public string dateToSend { get; set; }
        public string timeZone { get; set; }
    }

    public class SmsReceivedRequest
    {
        public string mobile { get; set; }
        public string transactionId { get; set; }
        public int status { get; set; }
        public string reason { get; set; }
    }
}
