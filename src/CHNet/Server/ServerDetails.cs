using CHNet.Core;
using TMPro;
using UnityEngine;

namespace CHNet.Server
{
	/// <summary>
	/// The join prompt: the password of a locked room from the list, or the "host:port" of a room
	/// that is not listed. Typed text goes in, Backspace takes a character out, Return joins.
	/// </summary>
	public class ServerDetails : MonoBehaviour
	{
		public TextMeshProUGUI promptText;

		[SerializeField]
		private OnlineMenu onlineMenu;

		private ServerEntry entry;

		private string typed = string.Empty;

		private int openedFrame;

		public void StartJoin(ServerEntry server)
		{
			entry = server;
			Open("enterpassword");
		}

		public void StartJoin()
		{
			entry = null;
			Open("enteraddress");
		}

		private void Open(string prompt)
		{
			typed = string.Empty;
			openedFrame = Time.frameCount;
			gameObject.SetActive(true);
			promptText.text = LanguageManager.Instance.Translate(prompt);
		}

		private void Update()
		{
			foreach (char c in Input.inputString)
			{
				if (c == '\b')
				{
					typed = typed.Length > 0 ? typed.Substring(0, typed.Length - 1) : typed;
				}
				else if (c != '\n' && c != '\r')
				{
					typed += c;
				}
			}
			// The press that opened the prompt does not also answer it.
			if (Input.GetKeyDown(KeyCode.Return) && Time.frameCount != openedFrame)
			{
				Join();
			}
		}

		private void Join()
		{
			ConnectRequest request = new ConnectRequest();
			if (entry != null)
			{
				request.ʿʽʻʿʴʼʸʽʺʹʺ = entry.ʶʾʿʶʻʶʼʻʽʿʿ;
				request.SetPassword(typed);
			}
			else
			{
				int colon = typed.LastIndexOf(':');
				request.SetAddress(colon < 0 ? typed : typed.Substring(0, colon));
				request.SetPort(colon < 0 || !ushort.TryParse(typed.Substring(colon + 1), out ushort port) ? (ushort)0 : port);
			}
			gameObject.SetActive(false);
			onlineMenu.ʳʵʹʿʸʷʻʼʿʸʻ(request);
		}
	}
}
