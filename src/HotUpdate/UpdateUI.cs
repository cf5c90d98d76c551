/*
 * Loading screen that drives UpdateMgr.startUpdate and maps each progress tag to text, a fill bar
 * and a tips panel. UpdateListing carries file counts and UpdatePregress carries byte counts, and
 * both are kept in fields so either event can redraw the combined line. On completion it calls
 * CsMain.enterGame and hides itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;




namespace HotUpdate{
public class UpdateUI : MonoBehaviour 
{


		public Image bar;
		public Text loadingInfo;
		public Text versionText;
		public GameObject tipsGO;
		public Text tips_content;

		public Text detail;


		/// <summary>
		/// Last counts and sizes seen; the combined text is shown only once both totals are above
		/// zero.
		/// </summary>
		private long curent_num = 0;
		private long totoal_num = 0;

		private long curent_size = 0;
		private long totoal_size = 0;


		// Use this for initialization
		void Start ()
		{
				loadingInfo.text = "0%";
				bar.fillAmount = 0;
				
				versionText.text = "V " +UnityEngine.Application.version;
				
				UpdateMgr.Instance.startUpdate((PROGRESS_TAG cmd, long[] info) => {
					switch (cmd)
					{
							
					case PROGRESS_TAG.UploadLua:
							loadingInfo.text = "维护中，请稍等";
							tips_content.text = "维护中，请稍等";
							tipsGO.SetActive(true);
						break;
					case PROGRESS_TAG.NotNetwork:
							loadingInfo.text = "请检查网络";
							tips_content.text = "请检查网络";
							tipsGO.SetActive(true);
							break;
					case PROGRESS_TAG.ReInstall:
						loadingInfo.text = "请安装最新版本";
						// Only ReInstall makes the tips text clickable, and a click opens
						// AppConst.redirectUrl.
						tips_content.text = "<i>点击跳转 安装最新版本 v "+AppConst.miniVersion+"</i>";
							EventTriggerListener tipsContentTipsET = EventTriggerListener.Get(tips_content.gameObject);
						tipsContentTipsET.onClick = (PointerEventData p)=>
						{
							XDebug.Log("点击");
							UnityEngine.Application.OpenURL(AppConst.redirectUrl);
						};
							tipsGO.SetActive(true);
							break;
					case PROGRESS_TAG.CheckVersioning:
							loadingInfo.text = "开始检查版本";
							tipsGO.SetActive(false);
							break;
					case PROGRESS_TAG.UpdateListing:
							if(info != null)
							{
								curent_num = info[0];
								totoal_num = info[1];
								
								if(totoal_size > 0 && totoal_num > 0)
								{
									// Sizes are shown in megabytes with two decimals, so 1572864
									// bytes shows 1.50M.
									loadingInfo.text = "开始更新..." + (curent_size / (1024.0f * 1024.0f)).ToString("#0.00") + "M／" + (totoal_size / (1024.0f * 1024.0f)).ToString("#0.00") 
									 + "M (" + curent_num + "/" +totoal_num + ")";
								}
							}
							else
							{
								loadingInfo.text = "准备更新...";
							}
						tipsGO.SetActive(false);
						break;
					case PROGRESS_TAG.UpdatePregress:
							curent_size = info[0];
							totoal_size = info[1];
							
							if(totoal_size > 0)
							{
								// The fill is the byte ratio, so 250 of 1000 gives 0.25.
								bar.fillAmount = curent_size*1.0f/totoal_size;
								if(totoal_num > 0)
								{
									loadingInfo.text = "开始更新..." + (curent_size / (1024.0f * 1024.0f)).ToString("#0.00") + "M／" + (totoal_size / (1024.0f * 1024.0f)).ToString("#0.00") 
										+ "M (" + curent_num + "/" +totoal_num + ")";
								}
							}
						tipsGO.SetActive(false);
						break;
					default:
						loadingInfo.text = "---";
						break;
					}
				},
				(PROGRESS_TAG result)=>
				{

						loadingInfo.text = "更新完成，开始进入游戏！";
						CsMain.GetInstance().enterGame();
						if (this.gameObject != null)
							this.gameObject.SetActive(false);

					detail.text = "正在初始化。。。";
				}
				);
				
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}
		

}
}
