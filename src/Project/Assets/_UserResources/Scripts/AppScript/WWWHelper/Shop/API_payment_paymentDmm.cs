/*
 * Result shape for the payment API. ErrorResult builds a result carrying only result_code and
 * message, leaving the other counts at 0.
 */
using LitJson;
using WeldaNex;

public class API_payment_paymentDmm : ApiParserBase
{
    public static result ErrorResult(int code, string mess)
    {
        return new result() { result_code = code, message = mess};
    }


    public class result
    {
        public int result_code;
        public string message;
        public int CurrentVm;
        public int CurrentGem;
        public int CompensationGem;
    }
}
