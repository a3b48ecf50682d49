/*
 * Highlights scene objects reported by TurtPosReporter components, shows paged text lines beside
 * them and tracks lesson and campaign progress from a single persistent instance. A reporter calls
 * ReportTurt for as long as it wants to be shown. The first one accepted becomes curTurtReporter
 * and turns myCamera on, and Update closes the overlay once reports stop during the begin phase.
 * Each frame Repos maps the reporter's position from the scene camera into myCamera space and lays
 * out the highlight, arrow and dialog around it. TapBullShit pages through the lines,
 * ReportTurtComplete switches to the end lines, and ToNextTurtLesson moves to the next lesson of
 * the same campaign, with the last myLessons entry acting as the idle slot.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class TurtManager : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to run Awake; any later instance destroys its own GameObject.
	/// </summary>
	[NonSerialized] public static TurtManager singleTon;
	/// <summary>
	/// Copied from myCamera.activeSelf in every Update, so it reads true while the overlay is open.
	/// </summary>
	[NonSerialized] public static bool displaying;
	/// <summary>
	/// When true, ReportTurt rejects every reporter.
	/// </summary>
	public bool dontDisplay;
	public bool playerControling;
	public UnityEngine.GameObject myCamera;
	public float screendLengthThanNormal;
	/// <summary>
	/// Campaign of the running lesson. While it is set with a non-empty key, ReportTurt rejects
	/// reporters whose lesson belongs to another campaign.
	/// </summary>
	public TurtCampain curTurtCamp;
	public UnityEngine.Camera curSceneCamera;
	public TurtPosReporter curTurtReporter;
	/// <summary>
	/// Frames left before Update closes the overlay. ReportTurt resets it to 2 each time it accepts
	/// a reporter.
	/// </summary>
	public int continueReport;
	/// <summary>
	/// Index into myLessons. myLessons.Count-1 means no lesson is running (see ResetTurt and
	/// ToNextTurtLesson).
	/// </summary>
	public int curLessonIndex;
	/// <summary>
	/// 0 while the begin lines and the player's action run, 1 while the end lines run.
	/// </summary>
	public int curLessonPhase;
	public string lastCheckedTurt;
	public UnityEngine.Transform touchCenter;
	public UnityEngine.Transform LeftUpPoint;
	public UnityEngine.Transform RightUpPoint;
	public UnityEngine.Transform LeftDownPoint;
	public UnityEngine.Transform RightDownPoint;
	public UnityEngine.GameObject arrow;
	public UnityEngine.Renderer mask;
	public UISprite maskHalo;
	/// <summary>
	/// Converts zone sizes and posOffset into local units of touchCenter, and converts them back
	/// when the halo is scaled.
	/// </summary>
	public float halfPixelLength;
	/// <summary>
	/// Corner offsets in touchCenter's local space at full size, before turtPosCurve scales them.
	/// </summary>
	public UnityEngine.Vector3 LeftUpPosition;
	public UnityEngine.Vector3 RightUpPosition;
	public UnityEngine.Vector3 LeftDownPosition;
	public UnityEngine.Vector3 RightDownPosition;
	public UnityEngine.AnimationCurve turtPosCurve;
	/// <summary>
	/// Time along turtPosCurve. It only advances once the begin lines are done and is reset to 0
	/// when a lesson starts or enters its end phase.
	/// </summary>
	public float curTurtPosTime;
	public UnityEngine.Renderer girlRenderer;
	public UnityEngine.Texture[] girlPics;
	public TurtTalkAnim talkAnim;
	public UILabel bullShitText;
	public TurtTextSlowDisplay bullShirTextDisplayer;
	/// <summary>
	/// Line index into beginBullshit in phase 0 and into endBullshit in phase 1.
	/// </summary>
	public int curLessonBullShitIndex;
	/// <summary>
	/// Drives the skip button's visibility and decides whether TapBullShit(true) may jump to the
	/// last line.
	/// </summary>
	public bool canSkipBullShit;
	public List<TurtLesson> myLessons;
	public List<TurtCampain> myCamps;
	/// <summary>
	/// Both lookups are filled by Inti from myCamps: campaign key to campaign, and lesson index to
	/// campaign key.
	/// </summary>
	public Dictionary<string, TurtCampain> campDic;
	public Dictionary<string, string> lessonToCampDic;
	/// <summary>
	/// Time scale restored by ReportTurtComplete after a lesson that paused the game.
	/// </summary>
	public float timeScaleBeforePause;
	public UnityEngine.Transform textTF;
	public UnityEngine.Transform textTFRight;
	public UnityEngine.Transform textTFLeft;
	public UnityEngine.Transform panelTF;
	public UnityEngine.Transform panelTFRight;
	public UnityEngine.Transform girlTF;
	public UnityEngine.Transform girlTFRight;
	public UnityEngine.Transform talkingGroupTF;
	public UnityEngine.Transform talkingDownTF;
	public UnityEngine.Transform talkingUpTF;
	public UnityEngine.Transform skipButtonTF;
	public UnityEngine.Transform skipButtonRight;
	public SelfTurtPosReporter selfTurt;
	/// <summary>
	/// One-shot request. Update clears it and then calls TapBullShit(true).
	/// </summary>
	public bool skipBullShitCheck;
	/// <summary>
	/// Loop counter shared by CheckIndexOutOfDate and ToNextTurtLesson. ToNextTurtLesson reads its
	/// final value after the loop.
	/// </summary>
	int i;
	string tempStr;
	/// <summary>
	/// Viewport position of the target. Repos uses its x and y to pick the side layout, arrow
	/// placement and dialog height.
	/// </summary>
	UnityEngine.Vector3 realScenePosToCameraVector3;
	UnityEngine.Vector3 turtSceneCameraToPosVector3;
	UnityEngine.Vector3 advRealScenePosToCameraV31;
	UnityEngine.Vector3 advTurtSceneCameraToPosV31;
	UnityEngine.Vector3 advRealScenePosToCameraV32;
	UnityEngine.Vector3 advTurtSceneCameraToPosV32;
	/// <summary>
	/// The reporter's own haveAnotherCam if it has one, otherwise curSceneCamera.
	/// </summary>
	UnityEngine.Camera curTurtCamera;
	
	/// <summary>
	/// Creates empty collections so Inti and the lookups have something to work on before anything
	/// is assigned.
	/// </summary>
	public TurtManager ()
	{
		myLessons = new List<TurtLesson>();
		myCamps = new List<TurtCampain>();
		campDic = new Dictionary<string, TurtCampain>();
		lessonToCampDic = new Dictionary<string, string>();
	}
	/// <summary>
	/// Only the first instance keeps itself across scene loads and builds the lookups.
	/// </summary>
	public virtual void Awake ()
	{
		if (!singleTon)
		{
			singleTon = this;
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			Inti();
		}
		else if(singleTon!=this) UnityEngine.Object.Destroy(gameObject);
		// Both screen sizes pass through strings and back to float. For example, 1080 high and
		// 1920 wide gives 1080/1920/1.5 = 0.375.
		screendLengthThanNormal = float.Parse(RuntimeServices.op_Addition(string.Empty,UnityEngine.Screen.height))/float.Parse(RuntimeServices.op_Addition(string.Empty,UnityEngine.Screen.width))/1.5f;
	}
	
	/// <summary>
	/// Rebuilds both lookups from scratch. A repeated campaign key or lesson index leaves the
	/// mapping from the last campaign that lists it.
	/// </summary>
	public virtual void Inti ()
	{
		campDic.Clear();
		lessonToCampDic.Clear();
		foreach(TurtCampain camp in myCamps)
		{
			campDic[camp.myKey] = camp;
			foreach(TurtLesson lesson in camp.myTurtLessons)
			{
				lessonToCampDic[lesson.myIndex]=camp.myKey;
			}
		}
	}
	
	public virtual void Update ()
	{
		displaying = myCamera.activeSelf;
		// The countdown only runs in the begin phase, so end lines stay on screen until they are
		// tapped. The return skips Repos on the frame the overlay closes.
		if(myCamera.activeSelf&&curLessonPhase==0)
		{
			continueReport--;
			if(continueReport<=0)
			{
				curTurtReporter = null;
				myCamera.SetActive(false);
				return;
			}
		}
		// Runs every frame. Layout only changes while a reporter is set, and text is only pushed
		// while myCamera is active.
		Repos();
		// An autoStart lesson in its own scene switches on selfTurt with that lesson's index, so
		// selfTurt can report it.
		if(myLessons[curLessonIndex].autoStart&&myLessons[curLessonIndex].autoScene==UnityEngine.Application.loadedLevelName
			&&!selfTurt.gameObject.activeSelf)
		{
			selfTurt.myIndex = myLessons[curLessonIndex].myIndex;
			selfTurt.gameObject.SetActive(true);
		}
		if(skipBullShitCheck)
		{
			skipBullShitCheck = false;
			TapBullShit(true);
		}
	}
	
	public virtual void Repos ()
	{
		if(curTurtReporter)
		{
			if(curLessonPhase==0)
			{
				// Begin lines count as finished when there are none or the last one is showing.
				// After that the player takes over unless the lesson completes itself; before
				// that, skipping is allowed.
				if((myLessons[curLessonIndex].beginBullshit.Length==0||curLessonBullShitIndex>=myLessons[curLessonIndex].beginBullshit.Length-1)
					&&!myLessons[curLessonIndex].autoComplete)
				{
					// Each frame adds at most 0.1 s of real time, so one long frame cannot jump
					// the highlight far along turtPosCurve.
					curTurtPosTime+=UnityEngine.Mathf.Min(0.1f,Timer.deltaRealTime);
					playerControling = true;
					if(!myLessons[curLessonIndex].noNeedArrow &&!arrow.activeSelf)arrow.SetActive(true);
					mask.enabled = !myLessons[curLessonIndex].thisLessonNoNeedMask;
					canSkipBullShit=false;
				}
				else canSkipBullShit = true;
			}
			if(curTurtReporter.haveAnotherCam)curTurtCamera = curTurtReporter.haveAnotherCam;
			else curTurtCamera = curSceneCamera;
			// Two-anchor mode: the box spans the projected positions of advPosLeftUp and
			// advPosRightDown. Each corner takes its x from one anchor and its y from the other.
			if(curTurtReporter.advPosLeftUp&&curTurtReporter.advPosRightDown)
			{
				advRealScenePosToCameraV31 = curTurtCamera.WorldToViewportPoint(curTurtReporter.advPosLeftUp.position);
				advRealScenePosToCameraV32 = curTurtCamera.WorldToViewportPoint(curTurtReporter.advPosRightDown.position);
				advTurtSceneCameraToPosV31 = myCamera.camera.ViewportToWorldPoint(advRealScenePosToCameraV31);
				advTurtSceneCameraToPosV32 = myCamera.camera.ViewportToWorldPoint(advRealScenePosToCameraV32);
				// The target's viewport point is taken as the midpoint of the two anchors.
				realScenePosToCameraVector3 = advRealScenePosToCameraV31*0.5f+advRealScenePosToCameraV32*0.5f;
				touchCenter.position = new UnityEngine.Vector3(
					advTurtSceneCameraToPosV31.x*0.5f+advTurtSceneCameraToPosV32.x*0.5f,
					advTurtSceneCameraToPosV31.y*0.5f+advTurtSceneCameraToPosV32.y*0.5f,
					touchCenter.position.z);
				LeftUpPosition = touchCenter.InverseTransformPoint(new UnityEngine.Vector3(advTurtSceneCameraToPosV31.x,advTurtSceneCameraToPosV31.y,touchCenter.position.z));
				RightUpPosition = touchCenter.InverseTransformPoint(new UnityEngine.Vector3(advTurtSceneCameraToPosV32.x,advTurtSceneCameraToPosV31.y,touchCenter.position.z));
				LeftDownPosition = touchCenter.InverseTransformPoint(new UnityEngine.Vector3(advTurtSceneCameraToPosV31.x,advTurtSceneCameraToPosV32.y,touchCenter.position.z));
				RightDownPosition = touchCenter.InverseTransformPoint(new UnityEngine.Vector3(advTurtSceneCameraToPosV32.x,advTurtSceneCameraToPosV32.y,touchCenter.position.z));
			}
			else
			{
				// Single-point mode: myTF is projected through the viewport into myCamera space.
				// posOffset then shifts the centre along local x and z by 2*halfPixelLength per
				// unit.
				realScenePosToCameraVector3 = curTurtCamera.WorldToViewportPoint(curTurtReporter.myTF.position);
				turtSceneCameraToPosVector3 = myCamera.camera.ViewportToWorldPoint(realScenePosToCameraVector3);
				touchCenter.position = new UnityEngine.Vector3(turtSceneCameraToPosVector3.x,turtSceneCameraToPosVector3.y,touchCenter.position.z);
				touchCenter.localPosition = new UnityEngine.Vector3(touchCenter.localPosition.x-curTurtReporter.posOffset.x*halfPixelLength*2,touchCenter.localPosition.y,touchCenter.localPosition.z-curTurtReporter.posOffset.y*halfPixelLength*2);
				// Corners sit at plus or minus width and height times halfPixelLength on local x
				// and z. For example, width 100, height 60 and halfPixelLength 0.5 put LeftUp at
				// (50, 0, -30).
				LeftUpPosition = new UnityEngine.Vector3(halfPixelLength*curTurtReporter.TurtZoneWidth,0,halfPixelLength*-curTurtReporter.TurtZoneHeight);
				RightUpPosition = new UnityEngine.Vector3(halfPixelLength*-curTurtReporter.TurtZoneWidth,0,halfPixelLength*-curTurtReporter.TurtZoneHeight);
				LeftDownPosition = new UnityEngine.Vector3(halfPixelLength*curTurtReporter.TurtZoneWidth,0,halfPixelLength*curTurtReporter.TurtZoneHeight);
				RightDownPosition = new UnityEngine.Vector3(halfPixelLength*-curTurtReporter.TurtZoneWidth,0,halfPixelLength*curTurtReporter.TurtZoneHeight);
			}
			
			// At a curve value of 0 all four corners collapse onto touchCenter; at 1 they reach
			// the full zone.
			LeftUpPoint.localPosition = LeftUpPosition*turtPosCurve.Evaluate(curTurtPosTime);
			RightUpPoint.localPosition = RightUpPosition*turtPosCurve.Evaluate(curTurtPosTime);
			LeftDownPoint.localPosition = LeftDownPosition*turtPosCurve.Evaluate(curTurtPosTime);
			RightDownPoint.localPosition = RightDownPosition*turtPosCurve.Evaluate(curTurtPosTime);
			// Above 0.85 viewport height, the arrow goes to the lower corners' height with a
			// negative z scale, which flips it. Otherwise it goes to the upper corners with a
			// positive z scale.
			if(realScenePosToCameraVector3.y>0.85f)//lower side
			{
				arrow.transform.position = new UnityEngine.Vector3(arrow.transform.position.x,LeftDownPoint.position.y,arrow.transform.position.z);
				arrow.transform.localScale = new UnityEngine.Vector3(arrow.transform.localScale.x,arrow.transform.localScale.y,-0.01f);
			}else//upper side
			{
				arrow.transform.position = new UnityEngine.Vector3(arrow.transform.position.x,LeftUpPoint.position.y,arrow.transform.position.z);
				arrow.transform.localScale = new UnityEngine.Vector3(arrow.transform.localScale.x,arrow.transform.localScale.y,0.01f);
			}
			// A target in the right half of the viewport takes the right-hand preset x values.
			// Otherwise panel, character and skip button take the negated right presets, while the
			// text takes textTFLeft.
			if(realScenePosToCameraVector3.x>0.5f)//right side
			{
				textTF.localPosition = new UnityEngine.Vector3(textTFRight.localPosition.x,textTF.localPosition.y,textTF.localPosition.z);
				panelTF.localPosition = new UnityEngine.Vector3(panelTFRight.localPosition.x,panelTF.localPosition.y,panelTF.localPosition.z);
				girlTF.localPosition = new UnityEngine.Vector3(girlTFRight.localPosition.x,girlTF.localPosition.y,girlTF.localPosition.z);
				girlTF.localScale = new UnityEngine.Vector3(girlTFRight.localScale.x,girlTF.localScale.y,girlTF.localScale.z);
				skipButtonTF.localPosition = new UnityEngine.Vector3(skipButtonRight.localPosition.x,skipButtonTF.localPosition.y,skipButtonTF.localPosition.z);
			}
			else//left side
			{
				textTF.localPosition = new UnityEngine.Vector3(textTFLeft.localPosition.x,textTF.localPosition.y,textTF.localPosition.z);
				panelTF.localPosition = new UnityEngine.Vector3(-panelTFRight.localPosition.x,panelTF.localPosition.y,panelTF.localPosition.z);
				girlTF.localPosition = new UnityEngine.Vector3(-girlTFRight.localPosition.x,girlTF.localPosition.y,girlTF.localPosition.z);
				girlTF.localScale = new UnityEngine.Vector3(-girlTFRight.localScale.x,girlTF.localScale.y,girlTF.localScale.z);
				skipButtonTF.localPosition = new UnityEngine.Vector3(-skipButtonRight.localPosition.x,skipButtonTF.localPosition.y,skipButtonTF.localPosition.z);
			}
			// A forceHook of -1 places the dialog automatically. At a ratio of 0.375 the threshold
			// is min(0.4, 1.067) = 0.4, so the dialog moves up when the target is below 0.4
			// viewport height. Any other forceHook is clamped into 0..1 and stored back on the
			// lesson. That value blends the two heights: 1 gives the down position, 0 the up
			// position and 0.5 midway.
			if(myLessons[curLessonIndex].forceHook==-1)
			if(realScenePosToCameraVector3.y<UnityEngine.Mathf.Min(0.4f,0.4f/screendLengthThanNormal))//upper side
			{
				talkingGroupTF.localPosition = new UnityEngine.Vector3(talkingGroupTF.localPosition.x,talkingUpTF.localPosition.y,talkingGroupTF.localPosition.z);
			}else//lower side
			{
				talkingGroupTF.localPosition = new UnityEngine.Vector3(talkingGroupTF.localPosition.x,talkingDownTF.localPosition.y,talkingGroupTF.localPosition.z);
			}
			else
			{
				if(myLessons[curLessonIndex].forceHook<0)myLessons[curLessonIndex].forceHook=0;
				if(myLessons[curLessonIndex].forceHook>1)myLessons[curLessonIndex].forceHook=1;
				talkingGroupTF.localPosition = new UnityEngine.Vector3(talkingGroupTF.localPosition.x,
					talkingDownTF.localPosition.y*myLessons[curLessonIndex].forceHook+talkingUpTF.localPosition.y*(1-myLessons[curLessonIndex].forceHook),
					talkingGroupTF.localPosition.z);
			}
			// The halo shows only while the mask is on and the curve is above 0.01; its alpha
			// follows the curve.
			maskHalo.enabled = mask.enabled&&turtPosCurve.Evaluate(curTurtPosTime)>0.01f;
			maskHalo.color = new UnityEngine.Color(maskHalo.color.r,maskHalo.color.g,maskHalo.color.b,turtPosCurve.Evaluate(curTurtPosTime));
			maskHalo.transform.position = new UnityEngine.Vector3(
				touchCenter.position.x,
				touchCenter.position.y,maskHalo.transform.position.z);
			// In single-point mode these terms come to width*curve and height*curve. For example,
			// width 100 and height 60 at curve 1 give 624 by 584.
			maskHalo.transform.localScale = new UnityEngine.Vector3(
				524-(RightDownPoint.localPosition.x-LeftUpPoint.localPosition.x)/halfPixelLength*0.5f,
				524+(RightDownPoint.localPosition.z-LeftUpPoint.localPosition.z)/halfPixelLength*0.5f,
				maskHalo.transform.localScale.z);
			skipButtonTF.gameObject.SetActive(canSkipBullShit);
		}
		// Re-pushes the current line every frame while open, taking it from the begin or end array
		// by phase.
		if(myCamera.activeSelf)
			if(curLessonPhase==0)
				bullShirTextDisplayer.PushText(myLessons[curLessonIndex].beginBullshit[curLessonBullShitIndex]);
			else
				bullShirTextDisplayer.PushText(myLessons[curLessonIndex].endBullshit[curLessonBullShitIndex]);
	}
	
	/// <summary>
	/// Only acts in the scene named Start. All campaigns are reset, then each listed key is marked
	/// complete; unknown keys and the empty piece after a trailing comma are ignored.
	/// </summary>
	public virtual void SetProgress (string prog)
	{
		if(UnityEngine.Application.loadedLevelName!="Start")
			return;
		ResetTurt();
		string[] myCampProgress = Regex.Split(prog,",",RegexOptions.IgnoreCase);
		foreach(string campKey in myCampProgress)
		{
			if(campDic.ContainsKey(campKey))
				campDic[campKey].myProsses = 2;
		}
	}
	
	/// <summary>
	/// Returns null when curLessonIndex is past the end of myLessons.
	/// </summary>
	public virtual string GetCurProgress ()
	{
		if(myLessons.Count>curLessonIndex)
			return myLessons[curLessonIndex].myIndex;
		else
			return null;
	}
	
	/// <summary>
	/// Lists finished campaigns (2) and started ones (not 0) marked prossesingAsComplete, each
	/// followed by a comma, for example "A,B,". &amp;&amp; binds before ||.
	/// </summary>
	public virtual string GetMultiLineProgress ()
	{
		string mStr = string.Empty;
		foreach(TurtCampain camp in myCamps)
			if(camp.myProsses!=0 && camp.prossesingAsComplete || camp.myProsses==2)
		{
			mStr = RuntimeServices.op_Addition(mStr,camp.myKey);
			mStr = RuntimeServices.op_Addition(mStr,",");
		}
			return mStr;
	}
	
	/// <summary>
	/// Returns true when there is no valid lesson slot, the index or its campaign is unknown, the
	/// campaign is complete, or an earlier lesson in the current lesson's campaign has this index.
	/// </summary>
	public virtual bool CheckIndexOutOfDate (string index)
	{
		if(myLessons.Count<=curLessonIndex)
		{
			return true;
		}
		if(!lessonToCampDic.ContainsKey(index))
		{
			return true;
		}
		if(!campDic.ContainsKey(lessonToCampDic[index]))
		{
			return true;
		}
		if(campDic[lessonToCampDic[index]].myProsses==2)
		{
			return true;
		}
		for(i=0;i<curLessonIndex;i++)
			if(myLessons[i].myIndex==index && myLessons[i].myBelongCamp == myLessons[curLessonIndex].myBelongCamp)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The index must be in lessonToCampDic; an unknown key throws KeyNotFoundException.
	/// </summary>
	public virtual int CheckIndexLevel (string index)
	{
		return campDic[lessonToCampDic[index]].myStartLevel;
	}
	
	/// <summary>
	/// Rejects the reporter at the first failing check. A reporter that is already current only has
	/// its countdown refreshed.
	/// </summary>
	public virtual bool ReportTurt (TurtPosReporter reporter)
	{
		if(string.IsNullOrEmpty(reporter.myIndex))
			return false;
		if(dontDisplay)
		{
			return false;
		}
		if(curTurtReporter==reporter)
		{
			continueReport=2;
			return true;
		}
		if(myLessons.Count<=curLessonIndex)
		{
			return false;
		}
		if(!lessonToCampDic.ContainsKey(reporter.myIndex))
		{
			return false;
		}
		if(curTurtCamp!=null&&!string.IsNullOrEmpty(curTurtCamp.myKey)&&curTurtCamp.myKey!= lessonToCampDic[reporter.myIndex])
		{
			return false;
		}
		if(!campDic.ContainsKey(lessonToCampDic[reporter.myIndex]))
		{
			return false;
		}
		if(campDic[lessonToCampDic[reporter.myIndex]].myProsses==2)
		{
			return false;
		}
		if(campDic[lessonToCampDic[reporter.myIndex]].myStartLevel>PlayerData.singleTon.playerLevel)
		{
			return false;
		}
		// From the idle slot, only the first lesson of a campaign can start it. curLessonIndex
		// jumps to that lesson's myIndexNum.
		if(curLessonIndex==myLessons.Count-1)
		{
			if(campDic[lessonToCampDic[reporter.myIndex]].myTurtLessons[0].myIndex==reporter.myIndex)
			{
				curLessonIndex = campDic[lessonToCampDic[reporter.myIndex]].myTurtLessons[0].myIndexNum;
				curTurtCamp = campDic[lessonToCampDic[reporter.myIndex]];
			}
			else
			{
				return false;
			}
		}
		if(myLessons[curLessonIndex].myIndex==reporter.myIndex)
		{
			// A prossesingAsComplete campaign is marked started and saved on its first lesson, so
			// GetMultiLineProgress already lists it.
			if(curTurtCamp.prossesingAsComplete&&curTurtCamp.myProsses==0)
			{
				curTurtCamp.myProsses=1;
				SaveTurt();
			}
			// A looked-up string that still contains "Tut_" counts as no text. An empty string
			// splits into one empty line, so beginBullshit is never empty here.
			tempStr = LocLang.GetLocString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Tut_",reporter.myIndex),"_Begin"));
			if(tempStr.Contains("Tut_"))tempStr = string.Empty;
			myLessons[curLessonIndex].beginBullshit = Regex.Split(tempStr,"{p}",RegexOptions.IgnoreCase);
			tempStr = LocLang.GetLocString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Tut_",reporter.myIndex),"_End"));
			if(tempStr.Contains("Tut_"))tempStr = string.Empty;
			// End lines are replaced only when text was found; otherwise the previous endBullshit
			// is kept.
			if(tempStr!=string.Empty)
				myLessons[curLessonIndex].endBullshit = Regex.Split(tempStr,"{p}",RegexOptions.IgnoreCase);
			bullShitText.text = string.Empty;
			curLessonPhase = 0;
			girlRenderer.material.mainTexture = girlPics[PlayerData.singleTon.playerSide];
			continueReport=2;
			curLessonBullShitIndex=0;
			curTurtPosTime=0;
			// The camera and reporter are set before Repos, so the first frame is already laid
			// out. The dialog then stays hidden for 0.5 real seconds.
			if(!myCamera.activeSelf)myCamera.SetActive(true);
			curTurtReporter = reporter;
			Repos();
			StartCoroutine_Auto(HideGirlForAWhile(0.5f));
			if(myLessons[curLessonIndex].needPauseGame)
			{
				// Only a non-zero scale is stored, so a second pausing lesson cannot save 0 as the
				// scale to restore.
				if(UnityEngine.Time.timeScale!=0) timeScaleBeforePause = UnityEngine.Time.timeScale;
				UnityEngine.Time.timeScale= 0;
			}
			return true;
		}
		else return false;
	}
	
	/// <summary>
	/// While the group is hidden, TapBullShit ignores taps. talkAnim restarts when the group
	/// reappears.
	/// </summary>
	public virtual System.Collections.IEnumerator HideGirlForAWhile (float length)
	{
		talkingGroupTF.gameObject.SetActive(false);
		yield return StartCoroutine_Auto(Timer.singleTon.WaitForRealSeconds(length));
		talkingGroupTF.gameObject.SetActive(true);
		talkAnim.Reset();
	}
	
	/// <summary>
	/// Accepts only the current lesson, and only if the player level meets its myStartLevel. With
	/// no end lines it advances and closes at once; otherwise it enters phase 1.
	/// </summary>
	public virtual bool ReportTurtComplete (string turtIndex)
	{
		if(myLessons.Count>curLessonIndex)
			if(myLessons[curLessonIndex].myIndex==turtIndex)
		{
			if(PlayerData.singleTon.playerLevel<myLessons[curLessonIndex].myStartLevel) return false;
			mask.enabled = true;
			if(myLessons[curLessonIndex].needPauseGame){
				UnityEngine.Time.timeScale = timeScaleBeforePause;
			}
			if(myLessons[curLessonIndex].endBullshit.Length==0)
			{
				ToNextTurtLesson();
				myCamera.SetActive(false);
			}
			else
			{
				canSkipBullShit = true;
				curLessonPhase=1;
				curTurtPosTime=0;
				curLessonBullShitIndex=0;
			}
			if(arrow.activeSelf) arrow.SetActive(false);
			playerControling = false;
			return true;
		}
		return false;
	}
	
	public virtual void SkipTurt (string index)
	{
		if(myLessons.Count>curLessonIndex&&myLessons[curLessonIndex].myIndex==index)
			ToNextTurtLesson();
	}
	
	/// <summary>
	/// Searches forward for the next lesson of the same campaign. For example, with 10 lessons and
	/// current index 3, lessons 4 to 8 are checked; if none matches, i stops at 9, the idle slot,
	/// and the campaign is completed.
	/// </summary>
	public virtual void ToNextTurtLesson ()
	{
		string curCamp = myLessons[curLessonIndex].myBelongCamp;
		curLessonIndex++;
		curLessonPhase=0;
		curLessonBullShitIndex=0;
		curTurtReporter = null;
		for(i=curLessonIndex;i<myLessons.Count-1;i++)
			if(myLessons[i].myBelongCamp==curCamp)
		{
			break;
		}
		curLessonIndex=i;
		if(curLessonIndex==myLessons.Count-1)
		{
			curTurtCamp.myProsses = 2;
			// prossesingAsComplete campaigns were already saved when they started.
			if(!curTurtCamp.prossesingAsComplete)SaveTurt();
			curTurtCamp = null;
		}
	}
	
	/// <summary>
	/// Puts the index on the idle slot and marks every campaign not started.
	/// </summary>
	public virtual void ResetTurt ()
	{
		curLessonIndex = myLessons.Count-1;
		curLessonPhase = 0;
		curLessonBullShitIndex = 0;
		curTurtCamp = null;
		foreach(TurtCampain camp in myCamps)
		{
			camp.myProsses=0;
		}
	}
	
	/// <summary>
	/// Sends the progress string as form field "tutorial" through NetDatatransformer; the callback
	/// object is not read afterwards.
	/// </summary>
	public virtual void SaveTurt ()
	{
		UnityEngine.WWWForm wwwform = new UnityEngine.WWWForm();
		NetDataHash getDataCallback = new NetDataHash();
		wwwform.AddField("tutorial" , GetMultiLineProgress());
		StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("user/update/tutorial/" , wwwform, getDataCallback, false));
	}
	
	public virtual void TapBullShit ()
	{
		TapBullShit(false);
	}
	
	/// <summary>
	/// A skip request only counts while canSkipBullShit is true. If text is still being revealed, a
	/// tap finishes it instead of paging.
	/// </summary>
	public virtual void TapBullShit (bool skip)
	{
		if(skip) skip = canSkipBullShit;
		if(!talkingGroupTF.gameObject.activeSelf) return;
		if(bullShirTextDisplayer.refleshing) bullShirTextDisplayer.EndText();
		else
		{
			if(myLessons.Count>curLessonIndex)
			{
				if(curLessonPhase==0)
				{
					// Skipping jumps to the last begin line, so the same tap ends the begin phase.
					if(skip)curLessonBullShitIndex=myLessons[curLessonIndex].beginBullshit.Length-1;
					if(curLessonBullShitIndex<myLessons[curLessonIndex].beginBullshit.Length-1)
						curLessonBullShitIndex++;
					else
						if(curLessonBullShitIndex==myLessons[curLessonIndex].beginBullshit.Length-1)
					{
						canSkipBullShit=false;
						if(myLessons[curLessonIndex].autoStart)
						{
							// The index is captured first, because ReportTurtComplete may advance
							// curLessonIndex before AutoDoSth uses it.
							tempStr = myLessons[curLessonIndex].myIndex;
							ReportTurtComplete(tempStr);
							StartCoroutine_Auto(AutoDoSth(tempStr));
							selfTurt.gameObject.SetActive(false);
						}
						else if(myLessons[curLessonIndex].autoComplete)
						{
							tempStr = myLessons[curLessonIndex].myIndex;
							ReportTurtComplete(tempStr);
							StartCoroutine_Auto(AutoDoSth(tempStr));
						}
					}
				}
				else
				{
					// Tapping the last end line advances to the next lesson and closes the
					// overlay.
					if(skip)curLessonBullShitIndex=myLessons[curLessonIndex].endBullshit.Length-1;
					if(curLessonBullShitIndex<myLessons[curLessonIndex].endBullshit.Length-1)
						curLessonBullShitIndex++;
					else
					{
						ToNextTurtLesson();
						myCamera.SetActive(false);
					}
				}
			}
				// Plays on every tap that does not just finish revealing text.
				AudioManager.PlaySound(4);
		}
	}
	
	/// <summary>
	/// Runs per-lesson follow-up actions keyed by lesson index; indexes not listed do nothing.
	/// </summary>
	public virtual System.Collections.IEnumerator AutoDoSth (string index)
	{
		if(index=="Movie1")
		{
			GlobalOption.gameMode = 99;
			StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("FakeMainGame"));
		}
		else if(index=="Movie2")
		{
			if(GameManager.singleTon)	StartCoroutine_Auto(GameManager.singleTon.EndArrangePhase());
			// Waits one frame after EndArrangePhase starts before setting fakePhase.
			yield return null;
			if(FakeBattleLogic.singleTon)FakeBattleLogic.singleTon.fakePhase=1;
		}
		else if(index=="Movie3")
		{
			StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("Menu"));
		}
		else if(index=="FakeBattle_0.5")
		{
			GameManager.singleTon.FakeBattleReDo();
		}
		else if(index=="FakeBattle_2")
		{
			StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("Menu"));
		}
		else if(index=="FirstBattle_0.5")
		{
			StartCoroutine_Auto(AlarmCenter.singleTon.BeepStart());
		}
	}
	
	public virtual void Main ()
	{}
	
	
	
}
