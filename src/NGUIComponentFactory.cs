/*
 * Builds NGUI widget hierarchies in code. Each static method adds child objects under a given
 * parent, attaches NGUI sprite, label, collider and behaviour components, wires them to each
 * other, then places the result at a local position. The higher-level builders reuse the lower
 * ones: createLabelButton wraps createButton and createLabel, while the checkbox, number group,
 * popup list, slider and progress bar get their pieces from createSprite, createLabel and
 * createPanel. The class holds no state, so the methods can be called in any order. Thirteen
 * methods return the root GameObject, and createUITexture, createPopupList and createSlider return
 * the main component.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIComponentFactory  {
	public NGUIComponentFactory() {

	}

	// create button
	public static GameObject createButton(GameObject parent, string buttonName, 
	                                      UIAtlas buttonAtlas, string spriteInAtlas, 
	                                      Vector3 scale, Vector3 position,
	                                      bool makePixelPerfect=true) {
		
		// Depth is read from the parent before the button exists: NGUITools.CalculateNextDepth
		// gives one above the highest widget depth already under the parent, so the background
		// added below draws over its siblings.
		var depth = NGUITools.CalculateNextDepth(parent);
		var button = NGUITools.AddChild(parent);
		button.name = buttonName;
		
		var background = NGUITools.AddWidget<UISlicedSprite>(button);
		background.name="Background";
		background.depth = depth;
		background.atlas = buttonAtlas;
		background.spriteName = spriteInAtlas;
		background.transform.localScale = scale;
		// MakePixelPerfect runs after the scale is set, so whatever it does to the transform is
		// the size that remains.
		if (makePixelPerfect) background.MakePixelPerfect();
		
		// The collider is sized from the widgets already under the button, so it has to come after
		// the background is added. Without a collider the button gets no NGUI input events.
		NGUITools.AddWidgetCollider(button);
		// UIButton tints the background on hover and press. UIButtonScale and UIButtonOffset are
		// left with their default targets.
		button.AddComponent<UIButton>().tweenTarget = background.gameObject;
		button.AddComponent<UIButtonScale>();
		button.AddComponent<UIButtonOffset>();
		button.transform.localPosition = position;
		
		return button;
	}
	
	/// <summary>
	/// Builds a sprite button through createButton and puts a text label on it. Unlike createLabel,
	/// the effect defaults to Outline here.
	/// </summary>
	public static GameObject createLabelButton(GameObject parent,
		                                           string buttonName, 
		                                           UIAtlas buttonAtlas, string spriteInAtlas,
		                                           Vector3 scale, Vector3 position,
		                                           string buttonLabel, 
		                                           UIFont lbFont,
		                                           UIWidget.Pivot pivot = UIWidget.Pivot.Center,
		                                           int fontSize = 12,
		                                           uint color = 0xFFFFFF00,
		                                           UILabel.Effect effect = UILabel.Effect.Outline,
		                                           uint effectColor = 0xFF484848) {
		GameObject btnObj  = createButton(parent, buttonName, 
		                                  buttonAtlas,spriteInAtlas,
		                                  scale, position);
		// The label is a child of the button at z -1, so it sits in front of the background and is
		// centered on the button's origin.
		GameObject btnLabel = createLabel(btnObj, buttonName + "_label", lbFont,
		                                  new Vector3(0, 0, -1), 0,
		                                  pivot,
		                                  fontSize,
		                                  color,
		                                  effect,
		                                  effectColor);
		// The caption is set after creation because createLabel takes no text argument.
		btnLabel.GetComponent<UILabel>().text = buttonLabel;
		return btnObj;
	}
	
	/// <summary>
	/// Adds one sprite widget of type T without setting its scale. Its size comes from
	/// MakePixelPerfect, or it keeps the widget default when that is turned off.
	/// </summary>
	public static GameObject createSprite<T>(GameObject parent, string name, 
	                                      UIAtlas atlas, string spriteInAtlas, 
	                                      Vector3 position, 
	                                      UIWidget.Pivot pivot = UIWidget.Pivot.Center, 
	                                      bool makePixelPerfect=true) 
		where T : UISprite{

		T sprite = NGUITools.AddWidget<T>(parent);
		sprite.name = name;
		sprite.atlas = atlas;
		sprite.spriteName = spriteInAtlas;
		sprite.pivot = pivot;
		GameObject obj = sprite.gameObject;
		
		Transform t = obj.transform;
		t.localPosition = position;

		if (makePixelPerfect) sprite.MakePixelPerfect();

		return obj;
	}
	
	/// <summary>
	/// Same as the overload above, but also sets the local scale. A call that passes two Vector3
	/// arguments after the sprite name resolves to this overload, because the other overload's next
	/// parameter is a Pivot.
	/// </summary>
	public static GameObject createSprite<T>(GameObject parent, string name, 
	                                         UIAtlas atlas, string spriteInAtlas, 
	                                         Vector3 scale, Vector3 position, 
	                                         UIWidget.Pivot pivot = UIWidget.Pivot.Center, 
	                                         bool makePixelPerfect=true) 
		where T : UISprite{
			T sprite = NGUITools.AddWidget<T>(parent);
			sprite.name = name;
			sprite.atlas = atlas;
			sprite.spriteName = spriteInAtlas;
			sprite.pivot = pivot;
			GameObject obj = sprite.gameObject;

			Transform t = obj.transform;
			t.localScale = scale;
			t.localPosition = position;
			if (makePixelPerfect) sprite.MakePixelPerfect();
			
			return obj;
	}
	
	/// <summary>
	/// Creates an empty object holding a UIPanel and copies the parent's layer, so the same UI
	/// camera renders and raycasts it. Setting the parent keeps the world transform, so local
	/// rotation and scale are reset to make the panel line up with its parent.
	/// </summary>
	public static GameObject createPanel(GameObject parent, string windowName, Vector3 position, bool parentCamera=false) {
		GameObject obj= new GameObject(windowName);
		obj.layer = parent.layer;
		Transform t = obj.transform;
		t.parent = parent.transform;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		t.localPosition = position;
		obj.AddComponent<UIPanel>();
		return obj;
	}
	
	/// <summary>
	/// Font size is applied as the transform scale, not as a label property, so fontSize 12 gives a
	/// local scale of (12, 12, 1). labelWidth becomes lineWidth, where 0 leaves wrapping off. Both
	/// colors are uint values converted by UnityUtils.parseColor.
	/// </summary>
	public static GameObject createLabel(GameObject parent, string labelName, UIFont font, 
	                                          Vector3 position,
	                                          int labelWidth=0,
	                                          UIWidget.Pivot pivot = UIWidget.Pivot.Center, 
	                                          int fontSize = 12,
	                                          uint color = 0xFFFFFF00,
	                                          UILabel.Effect effect = UILabel.Effect.None,
	                                          uint effectColor = 0xFF484848,
		                                      bool multiLine=true) {
		UILabel lb = NGUITools.AddWidget<UILabel>(parent);
		lb.depth = NGUITools.CalculateNextDepth(lb.gameObject);
		lb.gameObject.name = labelName;
		lb.font = font;
		lb.lineWidth = labelWidth;
		// With encoding on, the text can carry inline color codes.
		lb.supportEncoding = true;
		lb.effectStyle = effect;
		lb.effectColor = UnityUtils.parseColor(effectColor);
		lb.pivot = pivot;
		lb.color = UnityUtils.parseColor(color);
		lb.multiLine = multiLine;
		Transform t = lb.gameObject.transform;
		t.localPosition = position;
		t.localScale = new Vector3(fontSize, fontSize, 1);
		
		return lb.gameObject;
	}
	
	/// <summary>
	/// Builds a checkbox from a sliced background box, a checkmark sprite that UICheckbox shows and
	/// hides, an optional label, and a collider on the root.
	/// </summary>
	public static GameObject createCheckBox(GameObject parent, string checkBoxName,
	                                      UIAtlas atlas, string bgInAtlas,
	                                      string markInAtlas,
	                                      UIFont labelFont, string labelValue,
	                                      Vector3 position) {
		var depth = NGUITools.CalculateNextDepth(parent);
		var checkButton = NGUITools.AddChild(parent);
		checkButton.name = checkBoxName;
		GameObject background = createSprite<UISlicedSprite>(checkButton, "Background",
		                                                     atlas, bgInAtlas,
		                                                     new Vector3(22, 21, 1),
                                                         Vector3.zero, UIWidget.Pivot.Center, true);
		// The background takes the depth computed before anything was added, which puts it above
		// the parent's existing widgets.
		background.GetComponent<UISlicedSprite> ().depth = depth;

		GameObject check  = createSprite<UISprite>(checkButton, "Checkmark",
		                                             atlas, markInAtlas, 
		                                             new Vector3(23,22, 1),
		                                             Vector3.zero);
		// Depth is computed again after the background has its depth, so the checkmark comes out
		// higher and draws over the box.
		check.GetComponent<UISprite>().depth = NGUITools.CalculateNextDepth(parent);
		if (labelFont != null) {
			// The label sits 16 units right of the center with a Left pivot, so the text starts
			// just past the box. A null labelValue leaves the label text unset.
			var lab = createLabel(checkButton, "Label", labelFont, new Vector3(16, 0 , 0), 0, UIWidget.Pivot.Left, 12, 0xFFF6AD00);
			if (labelValue != null) {
				lab.GetComponent<UILabel>().text = labelValue;
			}
		}
		// The collider is added after every child, so its bounds cover the box and the label.
		NGUITools.AddWidgetCollider(checkButton);
		
		var checkBtn = checkButton.AddComponent<UICheckbox>();
		checkBtn.checkSprite = check.GetComponent<UISprite>();
		// Color and scale feedback both target the background, so pressing affects the box and not
		// the label.
		checkButton.AddComponent<UIButton>().tweenTarget = background;
		checkButton.AddComponent<UIButtonScale>().tweenTarget = background.transform;
		
		checkButton.transform.localPosition = position;
		return checkButton;
	}
	
	/// <summary>
	/// Builds a clipped panel holding maxLen digit sprites side by side, each driven by a
	/// ScrollNumBehaviour, and gives them to a ScrollNumGroupBehaviour that splits a number across
	/// them. The clip window is singleHeight tall, and each scroll step moves a sprite by exactly
	/// singleHeight.
	/// </summary>
	public static GameObject createScrollNumGroup(
			GameObject parent, string name,
			int singleHeight,
			int singleWidth,
			Vector3 position,
			Vector3 numSpriteScale,
			int maxLen,
			UIAtlas atlas,
			string numInAtlas
			) {
		UIPanel panel = createPanel(parent, name,  position).GetComponent<UIPanel>();
		panel.clipping = UIDrawCall.Clipping.HardClip;
		// The Vector4 is center x, center y, width and height, so the window is centered on the
		// panel's origin. With singleHeight 20 it spans y from -10 to 10.
		panel.clipRange = new Vector4(0, 0, 0, singleHeight);
		
		ScrollNumGroupBehaviour group = panel.gameObject.AddComponent<ScrollNumGroupBehaviour>();
		ScrollNumBehaviour[] behaviours = new ScrollNumBehaviour[maxLen];
		
		// Digit i sits at x = i * singleWidth. A Top pivot at y = singleHeight / 2 lines its top
		// edge up with the top of the clip window, for example y = 10 when singleHeight is 20. A
		// maxLen of 0 gives a group with no digits.
		for (int i = 0; i < maxLen ; ++i) {
			GameObject sprite = createSprite<UISprite>(panel.gameObject, "num_" + i,
			                                           atlas, numInAtlas,
			                                           numSpriteScale,
			                                           new Vector3(i * singleWidth, singleHeight * 0.5f, position.z)
			                                           );
			sprite.GetComponent<UISprite>().pivot = UIWidget.Pivot.Top;
			
			ScrollNumBehaviour behaviour = sprite.AddComponent<ScrollNumBehaviour>();
			// The step equals the window height, so a change of one in the digit value moves the
			// sprite by one full window.
			behaviour.movingStep = singleHeight;
			
			behaviours[i] = behaviour;
		}
		
		group.scrollNumBehaviours = behaviours;
		group.maxLen = maxLen;
		return panel.gameObject;
	}
	
	
	/// <summary>
	/// Builds a button whose background sprite UIImageButton swaps between the normal, hover and
	/// pressed names from one atlas.
	/// </summary>
	public static GameObject createImageButton(GameObject parent,
		                                       string name, 
			                                    UIAtlas atlas, 
			                                    string normalName, string hoverName, string pressedName,
			                                    Vector3 scale, Vector3 position,
			                                    UIFont font = null, string lbValue = null,
		                                       bool makePixelPerfect=true) {
		var depth = NGUITools.CalculateNextDepth(parent);
		var btnObj = NGUITools.AddChild(parent);
		btnObj.name = name;
		
		UIAtlas.Sprite sp = atlas.GetSprite(normalName);
		// If the sprite's inner rect equals its outer rect, the sprite has no border and a plain
		// UISprite is used. A bordered sprite gets a UISlicedSprite, so scaling stretches only the
		// center.
		UISprite background = (sp.inner == sp.outer) ? 
				NGUITools.AddWidget<UISprite>(btnObj) : NGUITools.AddWidget<UISlicedSprite>(btnObj);
		background.name="Background";
		background.depth = depth;
		background.atlas = atlas;
		background.spriteName = normalName;
		background.transform.localScale = scale;
		if (makePixelPerfect) background.MakePixelPerfect();
		
		if (font != null) {
			// The label is made only when a font is given. It has a fixed scale of 12 and an
			// outline, and sits at z -1 in front of the background.
			UILabel lb  = NGUITools.AddWidget<UILabel>(btnObj);
			lb.gameObject.transform.localScale = new Vector3(12, 12, 1);
			lb.effectStyle = UILabel.Effect.Outline;
			
			lb.font = font;
			lb.text = lbValue;
			lb.gameObject.transform.localPosition = new Vector3(0.5f, 0.5f, -1);
			if (makePixelPerfect) lb.MakePixelPerfect();
		}

		NGUITools.AddWidgetCollider(btnObj);
		
		UIImageButton imgBtn = btnObj.AddComponent<UIImageButton>();
		imgBtn.target = background;
		// normalSprite matches the background's starting spriteName, so leaving hover restores the
		// same look.
		imgBtn.normalSprite = normalName;
		imgBtn.hoverSprite = hoverName;
		imgBtn.pressedSprite =pressedName;
		btnObj.transform.localPosition = position;

		return btnObj;
	}
	
	
	/// <summary>
	/// Builds a scroll bar from a sliced track and a sliced thumb. Both thumb size and value start
	/// at 0.3.
	/// </summary>
	public static GameObject createScrollBar(GameObject parent,
		                                       string name,
			                                    UIAtlas atlas,
			                                   UIScrollBar.Direction direction,
			                                    string trackName, string thumbName,
			                                    Vector3 trackSize, Vector3 thumbSize,
			                                    Vector3 position) {
		var depth = NGUITools.CalculateNextDepth(parent);
		var btnObj = NGUITools.AddChild(parent);
		btnObj.name = name;
		
		UISlicedSprite background = NGUITools.AddWidget<UISlicedSprite>(btnObj);
		background.name="Background";
		background.depth = depth;
		background.atlas = atlas;
		background.spriteName = trackName;
		background.transform.localScale = trackSize;
		background.MakePixelPerfect();
		
		UISlicedSprite foreground = NGUITools.AddWidget<UISlicedSprite>(btnObj);
		foreground.name="Foreground";
		foreground.atlas = atlas;
		foreground.spriteName = thumbName;
		foreground.transform.localScale = thumbSize;
		
		UIScrollBar scrollBar = btnObj.AddComponent<UIScrollBar>();
		scrollBar.background = background;
		scrollBar.foreground = foreground;
		scrollBar.direction = direction;
		scrollBar.barSize = 0.3f;
		scrollBar.scrollValue = 0.3f;
		// ForceUpdate places the thumb right away instead of waiting for the scroll bar's next
		// update.
		scrollBar.ForceUpdate();
		
		// Colliders go on the track and the thumb, not on the root, and each is sized from its own
		// sprite.
		NGUITools.AddWidgetCollider(background.gameObject);
		NGUITools.AddWidgetCollider(foreground.gameObject);
		btnObj.transform.localPosition = position;
		return btnObj;
	}
	
	/// <summary>
	/// Turns an existing label into a single-line text input in place. UIInput is added to the
	/// label's own object and the collider is sized from that label, so the label's parent and
	/// position stay unchanged.
	/// </summary>
	public static GameObject createInput(UILabel label, int maxChars) {
		GameObject go = label.gameObject;
		UIInput inp = go.AddComponent<UIInput>();
		inp.label = label;
		inp.maxChars = maxChars;
		NGUITools.AddWidgetCollider(go);
		label.maxLineCount = 1;
		return go;
	}
	
	public static UITexture createUITexture(GameObject parent,
		                                       string name,
		                                       Vector3 position,
		                                       Vector3 scale,
		                                       bool makePixelPerfect) {
		// The texture widget is created with no texture assigned. MakePixelPerfect runs after the
		// scale is set.
		UITexture tex = NGUITools.AddWidget<UITexture>(parent);
		GameObject obj = tex.gameObject;
		obj.name = name;
		obj.transform.localPosition = position;
		
		obj.transform.localScale = scale;;
		if (makePixelPerfect) tex.MakePixelPerfect();
		return tex;
	}

	/// <summary>
	/// Builds a popup list that opens below the control. The root holds the UIPopupList, a trigger
	/// BoxCollider and a UIButton that tints the sliced sprite, and the label shows the chosen
	/// item. The method returns the UIPopupList component.
	/// </summary>
	public static UIPopupList createPopupList(GameObject parent, string popupListName,  Vector3 popupScale,
	                                          Vector3 popupPostion, UIAtlas atlas, UIFont font,
		                                      string bgSpr, string highlightSpr,List<string> items,
	                                          string labelName, int frontSize, Vector3 labPos,
		                                      string SlicedSprite,Vector3 sprScale, Vector3 sprPos,
	                                          UIWidget.Pivot pivot=UIWidget.Pivot.Center,
			                                  float textScale=1,
		                                      bool makePixelPerfect=true) {


		GameObject parentobj = NGUITools.AddChild(parent);
		BoxCollider bc =parentobj.AddComponent<BoxCollider>();//根节点加载box collider上
		bc.isTrigger = true;
		// The collider is shifted right by half its width, so it spans from the root's origin to
		// sprScale.x. For example, sprScale (100, 30, 1) gives a center of (50, 0, -0.5) and
		// covers x from 0 to 100.
		bc.center = new Vector3(sprScale.x / 2, 0, -0.5f);
		bc.size = sprScale;
		parentobj.name= popupListName;
		parentobj.transform.localPosition = popupPostion;
		parentobj.transform.localScale = popupScale;
		UIPopupList popup = parentobj.AddComponent<UIPopupList>();
		popup.atlas = atlas;
		popup.font = font;
		popup.backgroundSprite = bgSpr;
		popup.highlightSprite = highlightSpr;
		popup.items = items;
		popup.textScale = textScale;
		popup.position = UIPopupList.Position.Below;
		GameObject SprObj = createSprite<UISlicedSprite>(parentobj, "SlicedSprite", atlas, SlicedSprite, sprScale, sprPos, pivot, makePixelPerfect);
		// Depth 0 for the sprite and 1 for the label keeps the label drawn over its background.
		SprObj.GetComponent<UISlicedSprite> ().depth = 0;

		// frontSize goes to createLabel as fontSize, so it becomes the label's transform scale.
		GameObject LabelObj = createLabel(parentobj, "Label", font, labPos, 0, pivot, frontSize);
		LabelObj.GetComponent<UILabel> ().depth = 1;
		popup.textLabel = LabelObj.GetComponent<UILabel>();
		UIButton button = parentobj.AddComponent<UIButton>();//增加一个按钮
		button.tweenTarget = SprObj;

		if (popup == null) {
			Debug.LogError("error.");
			return null;
		}

		return popup;
	}

	/// <summary>
	/// Builds a horizontal UISlider. The root's trigger collider spans x from 0 to bgSprScale.x.
	/// Background and foreground use a Left pivot at the origin, so they grow rightward across that
	/// span. The thumb gets its own collider plus color and scale feedback.
	/// </summary>
	public static UISlider createSlider(GameObject parent,  string sliderName, Vector3 sliderScale, Vector3 sliderPos,
	                                    UIAtlas atlas, string bgSpr, Vector3 bgSprScale, string fgSpr, Vector3 fgSprScale, 
	                                    string thumbSpr,Vector3 tSprScale,bool makePixelPerfect=true ){
	
		GameObject sliderObj = NGUITools.AddChild (parent);
			
		sliderObj.transform.localScale = sliderScale;
		sliderObj.transform.localPosition = sliderPos;	
		BoxCollider bgSprBDColider = sliderObj.AddComponent<BoxCollider>();//根节点加载box collider
		bgSprBDColider.isTrigger = true;
		bgSprBDColider.center = new Vector3(bgSprScale.x / 2, 0, -0.5f);
		bgSprBDColider.size = bgSprScale;
		sliderObj.name = sliderName;
		
		UISlider slider = sliderObj.AddComponent<UISlider> ();		
		
		createSprite<UISlicedSprite> (sliderObj, "background", atlas, bgSpr,
		                              bgSprScale, Vector3.zero, UIWidget.Pivot.Left, makePixelPerfect);
		
		GameObject fgSpriteObj = createSprite<UISlicedSprite> (sliderObj, "foreground", atlas, fgSpr, 
		                                                       fgSprScale, Vector3.zero, UIWidget.Pivot.Left, makePixelPerfect);
		
		GameObject thumbObj = createSprite<UISlicedSprite>(sliderObj, "thumb", atlas, thumbSpr, tSprScale, Vector3.zero, UIWidget.Pivot.Center, makePixelPerfect);
		BoxCollider tmColider = thumbObj.AddComponent<BoxCollider>();//thumb挂上碰撞盒
		tmColider.isTrigger = true;
		thumbObj.AddComponent<UIButtonColor>();
		thumbObj.AddComponent<UIButtonScale>();
		
		// Full size is taken from the background scale, so the slider's travel equals the
		// background width. For example, bgSprScale (200, 20, 1) gives (200, 20).
		slider.fullSize = new Vector2(bgSprScale.x, bgSprScale.y);
		slider.foreground = fgSpriteObj.transform;
		slider.thumb = thumbObj.transform;
		slider.direction = UISlider.Direction.Horizontal;
		return slider;
	}
	
	/// <summary>
	/// Adds a sprite named after its first frame and a UISpriteAnimation that plays at fps and
	/// loops only when loop is true.
	/// </summary>
	public static GameObject createSpriteAni(GameObject parent, string firstSpriteName,
		                                     Vector3 scale, Vector3 position, UIAtlas atlas,
	                                         int fps = 24, bool loop = false,
		                                     UIWidget.Pivot pivot = UIWidget.Pivot.Center,
	                                         bool makePixelPerfect=true) {		
		var s = NGUITools.AddWidget<UISprite>(parent);
		s.name = firstSpriteName;
		s.atlas = atlas;
		s.spriteName = firstSpriteName;
		s.pivot = pivot;
		
		GameObject ani = s.gameObject;

		UISpriteAnimation anime = ani.AddComponent<UISpriteAnimation>();
		anime.framesPerSecond = fps;
		anime.loop = loop;
		
		Transform tr = ani.transform;
		tr.localScale = scale;
		tr.localPosition = position;

		if (makePixelPerfect) s.MakePixelPerfect();
		
		return ani;
	}
	
	/// <summary>
	/// Builds a progress bar from a UISlider whose foreground is a UIFilledSprite that fills in the
	/// given direction. No collider is added here, so the value is set from code.
	/// </summary>
	public static GameObject createProgressBar(GameObject parent, string name, 
	                                           Vector3 sliderScale, Vector3 sliderPos, 
	                                           Vector2 fullSize,
	                                           string bgSprName, Vector3 bgScale, Vector3 bgPos,
	                                           string fgSprName, Vector3 fgScale, Vector3 fgPos,
	                                           UIAtlas atlas, 
		                                       UIFilledSprite.FillDirection dir=UIFilledSprite.FillDirection.Horizontal,
	                                           UIWidget.Pivot pivot=UIWidget.Pivot.Center,
	                                           bool makePixelPerfect=true){
		GameObject progress = new GameObject(name);
		
		UISlider uiSldr = progress.AddComponent<UISlider> ();
		
		// set pos, scale, parent
		progress.transform.parent = parent.transform;		
		progress.transform.localScale = sliderScale;
		progress.transform.localPosition = sliderPos;
		// fullSize is passed in separately and is not derived from the sprite scales.
		uiSldr.fullSize = fullSize;

		// The object was created and parented by hand, so the parent's layer is copied explicitly,
		// as NGUITools.AddChild does for the other builders.
		progress.layer = parent.layer;
		createSprite<UISprite>(progress, "background",  atlas, bgSprName, bgScale, bgPos, pivot, makePixelPerfect);
		
		GameObject fg = createSprite<UIFilledSprite>(progress,  "Foreground", atlas, fgSprName, fgScale, fgPos, pivot, makePixelPerfect);
		fg.GetComponent<UIFilledSprite>().fillDirection = dir;
		uiSldr.foreground = fg.transform;
		
		return progress;
	}
	
	
}
