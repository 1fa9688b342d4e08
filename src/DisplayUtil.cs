/*
 * Spawns floating combat feedback beside fight units: damage and heal numbers as tk2d text, and a
 * miss sprite. Each is created from a prefab by name and parented to the unit's parent. It is
 * placed 80 to 120 units above the unit with up to 10 units of sideways jitter, then animated with
 * DOTween. showHp picks the prefab and an optional punch shake. It then calls float_up, either
 * directly or when the shake completes, which fades the object while moving it up and destroys it
 * when the move ends.
 */
using UnityEngine;
using DG.Tweening;

public class DisplayUtil:MonoBehaviour {
	static Color blueColor = new Color(0.3764706f,0.3607843f,1f,1f);
	public static void showHp(int hp,FightUnit fightunit,bool isCure = false,bool isMagicDamage = false,bool isCritical = false)
	{
		if (!isCure) 
		{
			fightunit.flash ();
		}

		// Damage taken by alliance units always uses the ally yellow text and ignores the critical
		// and magic styles. Heals and damage on other units go to the second branch.
		if (!isCure && fightunit.fightGroup.group==FightGroup.Group.Group_Alliance) {
			Transform fa_transform = fightunit.myTransform;
			string name = Define.PhysicalText;
			float posZ = 99f;
			if (isCure) {
				name = Define.AllyGreenText;
			} else {
				name = Define.AllyYellowText;
			}
			GameObject fa_g = Singleton<ResourcesManager>.GetInstance ().CreatePrefab(name);
			Transform fa_t = fa_g.transform;
			fa_t.parent = fa_transform.parent;
			float fa1 = fa_transform.localPosition.y + Util.Random(80,120);
			float fa2 = fa_transform.localPosition.x-Base_Data.creature[fightunit.fightUnitAttribute.id].hp_offset;
			fa_t.localPosition = new Vector3(fa2+Util.Random(-10,10),fa1,posZ);
			tk2dTextMesh fa_tm = fa_g.GetComponent<tk2dTextMesh>();
			fa_tm.text = hp.ToString();

			// Passing true gives ally damage the short rise of float_up: 30 units over 0.5
			// seconds.
			float_up (fa_g,true);
		} else {
			Transform t = fightunit.myTransform;
			string name = Define.PhysicalText;
			float posZ = 99f;
			// Critical wins over heal and magic when several flags are set, and sits at z 98
			// instead of the 99 used by the rest.
			if (isCritical) {
				name = Define.CriticalText;
				posZ = 98f;
			} else if (isCure) {
				name = Define.CureText;
			} else if (isMagicDamage) {
				name = Define.MagicText;
			}
			GameObject g = Singleton<ResourcesManager>.GetInstance ().CreatePrefab(name);
			Transform t1 = g.transform;
			t1.parent = t.parent;
			float t2 = t.localPosition.y + Util.Random (80, 120);
			float t3 = t.localPosition.x-Base_Data.creature[fightunit.fightUnitAttribute.id].hp_offset;
			t1.localPosition = new Vector3(t3+Util.Random (-10, 10), t2, posZ);
			tk2dTextMesh tm = g.GetComponent<tk2dTextMesh>();
			tm.text = hp.ToString();

			// Heals rise at once. A critical first punches its scale by 1.5 and shakes 25 units
			// sideways for 0.3 seconds. Other hits shake 5 units for 0.1 seconds. Both start
			// float_up only from the shake's OnComplete.
			if (isCure) {
				float_up (g,true);
			} else if (isCritical) {
				g.transform.DOPunchScale(Common.set_v3(1.5f,1.5f,1f),0.3f,1,1f);
				g.transform.DOPunchPosition (Common.set_v3 (25f, 0f, 0f), 0.3f, 25, 1, false).OnComplete (() => {
					float_up (g);
				});
			} else {
				g.transform.DOPunchPosition (Common.set_v3 (5f, 0f, 0f), 0.1f, 10, 1, false).OnComplete (() => {
					float_up (g);
				});
			}
		}
	}

	public static void float_up(GameObject go,bool is_cure = false,float time = 0)
	{
		// The defaults give a 300-unit rise over 2 seconds. is_cure shortens this to 30 units over
		// 0.5 seconds, and alpha reaches 0 just as the move's OnComplete destroys the object.
		float up_size = 300;
		float tween_time = 2;
		if (is_cure) {
			up_size = 30;
			tween_time = 0.5f;
		}
		tk2dTextMesh tm = go.GetComponent<tk2dTextMesh> ();
		tm.DOColor (Common.set_color (1, 1, 1, 0), tween_time).SetEase (Ease.InOutQuart);
		go.transform.DOLocalMove (Common.set_v3 (go.transform.localPosition.x, go.transform.localPosition.y + up_size, go.transform.localPosition.z), tween_time).OnComplete (() => {
			Util.SafeDestroy (go);
		}).SetEase (Ease.Linear);
	} 

	public static void showMiss(FightUnit fightunit)
	{
		GameObject go;
		// Allies and enemies get different miss prefabs. The miss then uses float_up's default
		// fade and 300-unit rise, but on a tk2dSprite and without the hp_offset shift.
		if(fightunit.fightGroup.group==FightGroup.Group.Group_Alliance) {
			 go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.AllyMiss);
		} else {
			 go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.EnemyMiss);
		}
		Transform a = go.transform;
		Transform b = fightunit.myTransform;
		a.parent = b.parent;
		float height = b.localPosition.y+Util.Random(80,120);
		a.localPosition = new Vector3(b.localPosition.x+Util.Random(-10,10),height,99f);

		float up_size = 300;
		float tween_time = 2;
		tk2dSprite tm = go.GetComponent<tk2dSprite>();
		tm.DOColor (Common.set_color (1, 1, 1, 0), tween_time).SetEase (Ease.InOutQuart);
		go.transform.DOLocalMove (Common.set_v3 (go.transform.localPosition.x, go.transform.localPosition.y + up_size, go.transform.localPosition.z), tween_time).OnComplete (() => {
			Util.SafeDestroy (go);
		}).SetEase (Ease.Linear);
	}

	public static void showTest(string text,Transform transform) {

	}
	public static void showNum(string text,Transform transform) {
		// Unlike the others, this number is parented to the given transform itself and shown white
		// at 3x scale. It rises 50 units in 0.5 seconds, then is destroyed without fading.
		GameObject g = Singleton<ResourcesManager>.GetInstance ().CreatePrefab(Define.MagicText);
		g.transform.parent = transform;
		g.transform.localPosition = new Vector3 (0, 0, transform.localPosition.z - 1);
		g.GetComponent<tk2dTextMesh>().text = text;
		g.GetComponent<tk2dTextMesh>().color = Color.white;
		g.GetComponent<tk2dTextMesh>().scale = new Vector3 (3f, 3f, 3f);
		g.transform.DOLocalMoveY (g.transform.localPosition.y + 50, 0.5f).OnComplete (() => {
			Util.SafeDestroy (g);
		}).SetEase(Ease.InOutCubic);
	}
}
