/// <summary>
/// shop/payment の failed の値
/// </summary>
public enum PaymentResponseStatus {
	/// <summary>
	/// The only status for which IsSuccess returns true.
	/// </summary>
	Success,
	ErrorDeletableReceipt,
	Error,
}

public static class PurchaseUtils {
	/// <summary>
	/// A status that is not a number, such as "abc", null or an empty string, gives Error. A number
	/// with no case below, including one outside the named codes, also falls to default and gives
	/// Error.
	/// </summary>
	public static PaymentResponseStatus ParseToPaymentResponseStatus(string status) {
		int code;
		if (!int.TryParse(status, out code)) {
			return PaymentResponseStatus.Error;
		}
		switch ((Api.FailedCode)code) {
		case Api.FailedCode.Success:
			return PaymentResponseStatus.Success;
		// 不正なレシートは何度送っても通らないので消してよい
		case Api.FailedCode.RequestParamIllegal:
		case Api.FailedCode.JsonDecodeFailure:
			return PaymentResponseStatus.ErrorDeletableReceipt;
		default:
			return PaymentResponseStatus.Error;
		}
	}

	public static bool IsSuccess(PaymentResponseStatus status) {
		return status == PaymentResponseStatus.Success;
	}

	public static bool IsErrorDeletableReceipt(PaymentResponseStatus status) {
		return status == PaymentResponseStatus.ErrorDeletableReceipt;
	}
}
