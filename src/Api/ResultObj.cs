using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// The "result" object of an answer: result_code (compared with SFManager.RESULT_CODE_SUCCESS) and the error message.
	/// </summary>
	public class ResultObj : ApiBase
	{
		public string result_code;
		public string err_msg;

		public ResultObj(ISFSObject packObj) : base(packObj)
		{
			this.result_code = _getStrMem("result_code");
			this.err_msg = _getStrMem("err_msg");
		}

		public ResultObj()
		{
		}

		protected override void loadUp()
		{
			_putStrMem("result_code", this.result_code);
			_putStrMem("err_msg", this.err_msg);
		}
	}
}
