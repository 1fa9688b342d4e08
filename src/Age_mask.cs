/*
 * Plays an age-transition sequence: close_curtain slides the curtains in and fades the black cover
 * to opaque, show_story types out the story for the tribe's current age, and open_curtain fades
 * everything out and destroys the object, so it must run last. Update drives the typing with a
 * timer, appending one item of the split story every rollSpeed seconds until the list is used up.
 */
using UnityEngine;
using DG.Tweening;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine.UI;

public class Age_mask :MonoBehaviour {
	
	public Transform left_trans;
	public Transform right_trans;

	public Image black_cover; 
	public Image building_img;

	public Text story_txt;
	public GameObject ani_obj;
	
	int indexMax;
	string orgInfo;
	bool start_roll_state;
	int startIndex;
	float rollSpeed = 0.05f;
	float timer;
	Regex reg = new Regex("<\\S*?>"); 
	List<string> infolist = new List<string>();
	string tmp_string = string.Empty;
	bool string_color_mark;
	
    public void Start () {

		// Starts the cover fully transparent so close_curtain can fade it in.
		black_cover.color =  Common.set_color(1,1,1,0);
		story_txt.enabled = false;

	}

	public void close_curtain () {

		left_trans.DOMoveX(-160,1);
		right_trans.DOMoveX(160,1).OnComplete(() => {

			black_cover.DOFade(1,1).SetEase(Ease.Linear);
		});
	}


	public void show_story () {
		
		ani_obj.SetActive(true);
		story_txt.enabled = true;
		start_roll_state = true;
		building_img.DOFade(1,2).SetEase(Ease.Linear);
		orgInfo = Language_manager.get_value(Define.string_type.Ui,"story_"+ Game_Data.tribe.age.ToString().ToLower());
		infolist = Common.Regex_Split(orgInfo);
		string_color_mark = false;
		
		tmp_string  = string.Empty;
		story_txt.text = string.Empty;
		
		indexMax = infolist.Count;
		
		startIndex = 0;
		start_roll_state = true;
	}
	
	void Update() {
		
		if (!start_roll_state) return;
		timer += Time.deltaTime;
		
		if (timer >= rollSpeed)
		{
			if (startIndex < indexMax)
			{
				tmp_string += infolist[startIndex];

				// Each item longer than one character flips the color flag, so the first such item
				// opens a span and the next one closes it.
				if (infolist[startIndex].Length > 1)
				{
					string_color_mark = !string_color_mark;
				}

				story_txt.text =tmp_string;
				
				// While a span is open, a closing color tag is added to the shown text only, so
				// the partial rich text still renders.
				if (string_color_mark)
				{
					story_txt.text +="</color>";
				}

				startIndex ++ ;
			}
			
			
			else {
				
				// After the last item, the full source string replaces the built text and drops
				// the extra closing tag.
				story_txt.text =orgInfo;
				
				start_roll_state = false;
			}
			
			timer = 0;
		}
		
	}

	public void open_curtain () {

		var images = building_img.gameObject.GetComponentsInChildren<Image>();

		foreach (var image in images)
		{
			image.DOFade(0,2).SetEase(Ease.Linear);
		}

		story_txt.DOColor(Common.set_color(1,1,1,0),2).SetEase(Ease.Linear).OnComplete(()=>{


			black_cover.DOFade(0,2).SetEase(Ease.Linear).OnComplete(() => {
				
				left_trans.DOMoveX(-500,1);

				right_trans.DOMoveX(500,1).OnComplete(() => {
					
					Destroy(gameObject);
					
				});

			});

		});
	}
}
