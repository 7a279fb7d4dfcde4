/*
 * Builds a diagnosis result screen from two touch counters in GameData. CalculateType maps them to
 * a type from 1 to 8. Start passes that number and its title to SNSScript, then fills the Title
 * and Contents text children. GetTypeTitle and GetTypeContents return an empty string for any
 * number outside 1 to 8.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiagnosisScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// 診断結果から処理を行う
		int type = CalculateType();

		// SNS用の名称を格納する
		GetComponent<SNSScript>().SetDignosisType(type.ToString(), GetTypeTitle(type));

		// 文章を流し込む
		transform.FindChild("Title").GetComponent<Text>().text = GetTypeTitle(type) ;
		transform.FindChild("Contents").GetComponent<Text>().text = GetTypeContents(type);
	}
	
	// 診断結果から数値を出す
	int CalculateType (){
		// 絵画の方が納知度が高い場合
		if(GameData.Instance.SculptureTouchCount < GameData.Instance.PictureTouchCount){
			// Thresholds are exclusive: 35 or more gives 4, 20 to 34 gives 3, 10 to 19 gives 2,
			// and anything up to 9 gives 1, so exactly 20 touches returns 3.
			if(GameData.Instance.PictureTouchCount > 34){
				return 4;
			}else if(GameData.Instance.PictureTouchCount > 19){
				return 3;
			}else if(GameData.Instance.PictureTouchCount > 9){
				return 2;
			}else{
				return 1;
			}
		// 彫刻の方が納知度が高い場合
		}else{
			// These are the same bands as for pictures, shifted by four: 35 or more gives 8, 20 to
			// 34 gives 7, 10 to 19 gives 6, and otherwise 5, so a count of 0 still returns 5.
			if(GameData.Instance.SculptureTouchCount > 34){
				return 8;
			}else if(GameData.Instance.SculptureTouchCount > 19){
				return 7;
			}else if(GameData.Instance.SculptureTouchCount > 9){
				return 6;
			}else{
				return 5;
			}
		}
	}

	// タイトルの名称を受け取る
	string GetTypeTitle(int type){
		string typeTitle = "";

		switch(type){
		case 1:
			typeTitle = "絵画好きタイプ";
			break;
		case 2:
			typeTitle = "絵画美術館のオーナータイプ";
			break;
		case 3:
			typeTitle = "絵画の研究者タイプ";
			break;
		case 4:
			typeTitle = "絵画の鑑定人タイプ";
			break;
		case 5:
			typeTitle = "彫刻好きタイプ";
			break;
		case 6:
			typeTitle = "彫刻美術館のオーナータイプ";
			break;
		case 7:
			typeTitle = "ベテラン彫刻家タイプ";
			break;
		case 8:
			typeTitle = "彫刻の鑑定人タイプ";
			break;
		default:
			break;	
		}

		return typeTitle;
	}

	// 文章を受け取る
	string GetTypeContents(int type){
		string typeContents = "";

		// Each text states counts that mirror the bands in CalculateType, so changing a threshold
		// means editing the matching text as well.
		switch(type){
		case 1:
			typeContents = "絵画作品を1〜9回鑑賞したあなたは\n彫刻より絵画に興味がある\n絵画好きタイプです！\n脱出ゲームでは注目されない\n部分にも目を向けると\n新しい発見ができるかも。";
			break;
		case 2:
			typeContents = "絵画作品を10回以上鑑賞したあなたは\n絵画好きが高じて\nついにはコレクションしてしまう\n美術館のオーナータイプです。\n気に入った作品は手元においておきたくなり、手に入れたら日がな一日眺めていることもしばしば。\n脱出ゲームでは取得したアイテムやファイルを何度も見返し、新しい発見がないか\n常に探しています。";
			break;
		case 3:
			typeContents = "絵画作品を20回以上鑑賞したあなたは\n絵についてのマニアックな知識を\nもちあわせている\n絵画の研究者タイプです。\n興味がある事柄については誰よりも\n調査を重ね、実践・研究する努力家。\n脱出ゲームでは詰まってしまっても\nズルはせずに、時間がかかっても自分で\n解決できる力を持っています。";
			break;
		case 4:
			typeContents = "絵画作品を35回以上鑑賞したあなたは\n鑑定ができるレベル！\n絵画の鑑定人タイプです。\n絵画作品の隅から隅まで調査し異常がないかチェックするその姿はまさしく鑑定人。\n絵の具の盛り上がり方を見るだけで画家がどのようにして絵を描いたのかを\n頭の中で再現できるほど。\n脱出ゲームではこれ以上ないほどに周囲を調べ、隠れた要素がないか探し出すことに注力しています。\n";
			break;
		case 5:
			typeContents = "彫刻作品を1〜9回鑑賞したあなたは\n絵画より彫刻に興味がある\n彫刻家見習いタイプです。\n脱出ゲームでは注目されない部分にも\n目を向けると新しい発見ができるかも。";
			break;
		case 6:
			typeContents = "彫刻作品を10回以上鑑賞したあなたは\n彫刻好きが高じて\nついにはコレクションしてしまう\n美術館のオーナータイプです。\n気に入った作品は\n手元においておきたくなり、\n手に入れたら日がな一日眺めていることもしばしば。\n脱出ゲームでは取得したアイテムやファイルを何度も見返し、新しい発見がないか常に探しています。";
			break;
		case 7:
			typeContents = "彫刻作品を20回以上鑑賞したあなたは\nマニアックな知識をもちあわせている\nベテラン彫刻家タイプです。\n興味がある事柄については誰よりも\n調査を重ね、実践・研究する努力家。\n手先が器用で\n立体的にものごとが見れます。\n脱出ゲームでは詰まってしまっても\nズルはせずに、時間がかかっても自分で\n解決できる力を持っています。";
			break;
		case 8:
			typeContents = "彫刻作品を35回以上鑑賞したあなたは\rもう彫刻作品の鑑定ができるレベル！\n彫刻の鑑定人タイプです。\n彫刻作品の隅から隅まで調査し異常がないかチェックするその姿はまさしく鑑定人。\n作品表面の細かな傷を見るだけで彫刻家がどのようにして作ったのかを\n頭の中で再現できるほど。\n脱出ゲームではこれ以上ないほどに周囲を調べ、隠れた要素がないか探し出すことに注力しています。\n";
			break;
		default:
			break;
		}
		
		return typeContents;
	}

	// 閉じるボタンが押された時の処理
	public void OnClose(){	
		// SE再生
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1f);

		// このオブジェクトを削除
		Destroy(gameObject);
	}
}
