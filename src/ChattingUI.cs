using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The chat, made in the login scene and kept across loads: joins the first channel at login,
/// sends what the player types with the chat and slang filter words masked, and keeps the latest
/// lines, shown in the chat window and (the last one) in the small chat line of the battle screens.
/// </summary>
public class ChattingUI : MonoBehaviour
{
	public enum ResultType
	{
		kSuccess,
		kChannelFull,
		kFail
	}

	public const int kMaxLine = 50;
	public const string kFirstChannel = "1";

	public static ChattingUI Instance;

	public GameObject _uiObj;
	public UIInput _input;
	public UILabel _label_Chat;
	public UILabel _label_Channel;
	public GameObject _simpleChatObj;
	public UILabel _label_SimpleChat;

	string _channel = string.Empty;
	List<string> _lines = new List<string>();

	public bool IsShow { get { return _uiObj.activeSelf; } }

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
		_uiObj.SetActive(false);

		PacketManager.Instance.AddPacket(PacketType.Chat_Channel, Recv_S2C_Chat_Channel);
		PacketManager.Instance.AddPacket(PacketType.Chat_Recv, Recv_S2C_Chat_Recv);
		PacketManager.Instance.AddPacket(PacketType.Chat_Notice, Recv_S2C_Chat_Notice);
	}

	public void Show()
	{
		_uiObj.SetActive(true);
		_simpleChatObj.SetActive(false);
		UpdateChatLabel();
	}

	public void Hide()
	{
		_uiObj.SetActive(false);
	}

	public void HideSimpleChat()
	{
		_simpleChatObj.SetActive(false);
	}

	public void FirstChannelJoin()
	{
		JoinChannel(kFirstChannel);
	}

	public void JoinChannel(string channel)
	{
		C2S_Chat_Channel data = new C2S_Chat_Channel();
		data.channel = channel;
		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, PacketType.Chat_Channel);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Chat_Channel(CPacket packet)
	{
		S2C_Chat_Channel data = packet.GetBsonPacket<S2C_Chat_Channel>();
		switch (data.result)
		{
		case ResultType.kSuccess:
			_channel = data.channel;
			_label_Channel.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Chat_Channel"), _channel);
			break;
		case ResultType.kChannelFull:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Chat_ChannelFull"));
			break;
		default:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Chat_ChannelFail"));
			break;
		}
	}

	/// <summary>
	/// Sends the typed line; it comes back to every player of the channel, this one included,
	/// as a received line.
	/// </summary>
	public void OnSubmit()
	{
		string message = _input.value;
		_input.value = string.Empty;
		if (string.IsNullOrEmpty(message) || string.IsNullOrEmpty(message.Trim()))
			return;

		C2S_Chat_Send data = new C2S_Chat_Send();
		data.type = 0;
		data.sendMsg = Filter(message);
		CPacket packet = new CPacket();
		packet.AddBsonPacket(data, PacketType.Chat_Send);
		ClientSocket.Instance.SendPacket(packet);
	}

	/// <summary>
	/// Every word of the chat filter and the two slang filter tables that occurs in the message,
	/// in any case, is replaced by as many '*'.
	/// </summary>
	public static string Filter(string message)
	{
		List<string> words = new List<string>();
		if (Table<ChatFilterTableData>.DataList != null)
			foreach (ChatFilterTableData row in Table<ChatFilterTableData>.DataList) words.Add(row.FilterStr);
		if (Table<SlangFilter1TableData>.DataList != null)
			foreach (SlangFilter1TableData row in Table<SlangFilter1TableData>.DataList) words.Add(row.FilterStr);
		if (Table<SlangFilter2TableData>.DataList != null)
			foreach (SlangFilter2TableData row in Table<SlangFilter2TableData>.DataList) words.Add(row.FilterStr);

		StringBuilder result = new StringBuilder(message);
		string lower = message.ToLowerInvariant();
		foreach (string word in words)
		{
			if (string.IsNullOrEmpty(word))
				continue;

			string w = word.ToLowerInvariant();
			int idx = lower.IndexOf(w, System.StringComparison.Ordinal);
			while (idx >= 0)
			{
				for (int i = idx; i < idx + w.Length; i++)
					result[i] = '*';
				idx = lower.IndexOf(w, idx + w.Length, System.StringComparison.Ordinal);
			}
		}
		return result.ToString();
	}

	void Recv_S2C_Chat_Recv(CPacket packet)
	{
		S2C_Chat_Recv data = packet.GetBsonPacket<S2C_Chat_Recv>();
		AddLine(string.Format("[{0}] {1}", data.userName, data.recvChatMsg));
	}

	void Recv_S2C_Chat_Notice(CPacket packet)
	{
		S2C_Chat_Notice data = packet.GetBsonPacket<S2C_Chat_Notice>();
		if (!string.IsNullOrEmpty(data.notice))
			AddLine(string.Format("[ffff00]{0}[-]", data.notice));
	}

	void AddLine(string line)
	{
		_lines.Add(line);
		if (_lines.Count > kMaxLine)
			_lines.RemoveAt(0);

		UpdateChatLabel();

		if (!IsShow)
		{
			_simpleChatObj.SetActive(true);
			_label_SimpleChat.text = line;
		}
	}

	void UpdateChatLabel()
	{
		_label_Chat.text = string.Join("\n", _lines.ToArray());
	}

	public void OnClickClose()
	{
		Hide();
	}
}
