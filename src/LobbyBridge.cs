using UnityEngine;

// 로딩이 된 다음 로비 씬에서 서버 패킷을 보내기 위한 브릿지
public class LobbyBridge : MonoBehaviour
{
	void Awake ()
	{
		// 메인이 있고(로그인 시)
		if (Main.Instance)
		{
			// 최초 진입 로딩 화면이 실행되어 있다면
			if (Main.Instance.LoginLoadingObj)
			{
				// 삭제해주고
				Destroy(Main.Instance.LoginLoadingObj);
				Main.Instance.LoginLoadingObj = null;
			}

			// 메인이 가지고 있는 아틀라스를 얼리고
			if (Main.Instance.LoginAtlas && Main.Instance.PrologueAtlas)
            { 
				// Both atlases must exist before either texture is unloaded.
				Resources.UnloadAsset(Main.Instance.LoginAtlas.spriteMaterial.mainTexture);
				Main.Instance.LoginAtlas = null;
				Resources.UnloadAsset(Main.Instance.PrologueAtlas.spriteMaterial.mainTexture);
				Main.Instance.PrologueAtlas = null;
            }
		}
		
		// 메모리 정리
		System.GC.Collect();
        
		// 튜토리얼 진행중인지 체크
		if (ScenarioTutorialManager.Instance)
		{
		    // Until tutorial step 1 is clear the tutorial plays instead of requesting town info.
		    if (!ClientSocket.Instance.IsClearTutorialStep(1))
		    {
				// 튜토리얼 재생
				ScenarioTutorialManager.Instance.PlayStart();
		    }
			else
			{
				TownInfo.Instance.Send_C2S_TownInfo();
			}
		}
		else
		{
			// Without a tutorial manager the town info request is always sent.
			TownInfo.Instance.Send_C2S_TownInfo();
		}
	}
}
