/*
 * Shapes an SMS send request: country, send date, message text and a numeric format, sent to a
 * list of entries that each hold one mobile string.
 */
using System.Collections.Generic;

namespace SelteVex.Model
{
    public class SmsRequest
    {
        public string country { get; set; }
        public string dateToSend { get; set; }
        public string message { get; set; }
        public int messageFormat { get; set; }
        public List<SmsAddresseeList> addresseeList { get; set; }
    }

    public class SmsAddresseeList
    {
        public string mobile { get; set; }
    }
}
