/*
 * Sets the text and sprites of the UI element on this object for the current language. The values
 * come either from a supplied data record or from per-language arrays set on the component. Awake
 * caches the Text, Selectable and Image found on the same object, and Refresh relies on those
 * cached references, so it has to run after Awake. A Selectable gets its normal sprite through its
 * own image and its other state sprites through a SpriteState. A plain Image gets only the normal
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localization : MonoBehaviour {

	#region Members

	/// <summary>
	/// Each array is indexed by the integer value of GlobalVariable.languageType. For example,
	/// language value 2 reads element 2, and an array with fewer than 3 elements leaves that part
	/// unchanged.
	/// </summary>
	public	string[]		array_Text;
	public	Sprite[]		array_Image_Normal;
	public	Sprite[]		array_Image_Highlighted;
	public	Sprite[]		array_Image_Pressed;
	public	Sprite[]		array_Image_Disabled;

	private	Text			mComponentText;
	private Selectable		mComponentSelectable;
	private Image			mComponentImage;

	#endregion

	#region Messages
	
	private void Awake() {
		mComponentText			= gameObject.GetComponent<Text>();
		mComponentSelectable	= gameObject.GetComponent<Selectable>();

		// The Image is only looked up when no Selectable exists, so the plain-image branches in
		// Refresh never run for a selectable control.
		if( mComponentSelectable == null ) {
			mComponentImage		= gameObject.GetComponent<Image>();
		}
	}

	/// <summary>
	/// A non-null data record takes priority over the inspector arrays. A null record falls back to
	/// the arrays for the current language.
	/// </summary>
	public void Refresh( LocalizationComponentData data ) {
		if( data != null ) {
			if( mComponentText != null ) {
				mComponentText.text		= data.text;
			}

			Sprite	normal_sprite		= null;
			Sprite	highlighted_sprite	= null;
			Sprite	pressed_sprite		= null;
			Sprite	disabled_sprite		= null;

			// A null or empty path skips loading. A path that Resources.Load cannot find also
			// yields null, and both cases are handled the same way below.
			if( string.IsNullOrEmpty( data.image_normal ) == false ) {
				normal_sprite			= Resources.Load<Sprite>( data.image_normal );
			}
			if( string.IsNullOrEmpty( data.image_highlighted ) == false ) {
				highlighted_sprite		= Resources.Load<Sprite>( data.image_highlighted );
			}
			if( string.IsNullOrEmpty( data.image_pressed ) == false ) {
				pressed_sprite			= Resources.Load<Sprite>( data.image_pressed );
			}
			if( string.IsNullOrEmpty( data.image_disabled ) == false ) {
				disabled_sprite			= Resources.Load<Sprite>( data.image_disabled );
			}

			if( mComponentSelectable != null ) {
				// A new SpriteState starts with every sprite null, so any state not set below is
				// cleared when the state is assigned. A missing normal sprite instead keeps its
				// previous value.
				SpriteState	s	= new SpriteState();

				if( normal_sprite != null ) {
					mComponentSelectable.image.sprite	= normal_sprite;
				}
				if( highlighted_sprite != null ) {
					s.highlightedSprite					= highlighted_sprite;
				}
				if( pressed_sprite != null ) {
					s.pressedSprite						= pressed_sprite;
				}
				if( disabled_sprite != null ) {
					s.disabledSprite					= disabled_sprite;
				}

				mComponentSelectable.spriteState					= s;
			}
			if( mComponentImage != null ) {
				if( normal_sprite != null ) {
					mComponentImage.sprite							= normal_sprite;
				}
			}
		} else {
			// The language value is used directly as the index into every array.
			int	languageIndex	= (int)GlobalVariable.languageType;

			if( mComponentText != null ) {
				if( array_Text != null ) {
					if( languageIndex < array_Text.Length ) {
						mComponentText.text		= array_Text[ languageIndex ];
					}
				}
			}

			if( mComponentSelectable != null ) {
				SpriteState	s	= new SpriteState();

				if( array_Image_Normal != null ) {
					if( languageIndex < array_Image_Normal.Length ) {
						if( array_Image_Normal[ languageIndex ] != null ) {
							mComponentSelectable.image.sprite		= array_Image_Normal[ languageIndex ];
						} else {
							// A null slot inside the array's range is logged as an error, while an
							// index past the array's end is skipped without a message.
							Debug.LogError( string.Format( "Not found value in 'array_Image_Normal'[{0}] at component '{1}'", languageIndex, this.ToString() ) );
						}
					}
				}
				if( array_Image_Highlighted != null ) {
					if( languageIndex < array_Image_Highlighted.Length ) {
						if( array_Image_Highlighted[ languageIndex ] != null ) {
							s.highlightedSprite		= array_Image_Highlighted[ languageIndex ];
						} else {
							Debug.LogError( string.Format( "Not found value in 'array_Image_Highlighted'[{0}] at component '{1}'", languageIndex, this.ToString() ) );
						}
					}
				}
				if( array_Image_Pressed != null ) {
					if( languageIndex < array_Image_Pressed.Length ) {
						if( array_Image_Pressed[ languageIndex ] != null ) {
							s.pressedSprite			= array_Image_Pressed[ languageIndex ];
						} else {
							Debug.LogError( string.Format( "Not found value in 'array_Image_Pressed'[{0}] at component '{1}'", languageIndex, this.ToString() ) );
						}
					}
				}
				if( array_Image_Disabled != null ) {
					if( languageIndex < array_Image_Disabled.Length ) {
						if( array_Image_Disabled[ languageIndex ] != null ) {
							s.disabledSprite		= array_Image_Disabled[ languageIndex ];
						} else {
							Debug.LogError( string.Format( "Not found value in 'array_Image_Disabled'[{0}] at component '{1}'", languageIndex, this.ToString() ) );
						}
					}
				}
				// As in the data branch, the whole state is replaced, so states with no sprite for
				// this language end up cleared.
				mComponentSelectable.spriteState			= s;
			}
			if( mComponentImage != null ) {
				if( null != array_Image_Normal ) {
					if( languageIndex < array_Image_Normal.Length ) {
						if( array_Image_Normal[ languageIndex ] != null ) {
							mComponentImage.sprite		= array_Image_Normal[ languageIndex ];
						} else {
							Debug.LogError( string.Format( "Not found value in 'array_Image_Normal'[{0}] at component '{1}'", languageIndex, this.ToString() ) );
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Releases the cached component references when the object is destroyed.
	/// </summary>
	private void OnDestroy() {
		if( mComponentText != null ) {
			mComponentText			= null;
		}
		if( mComponentSelectable != null ) {
			mComponentSelectable	= null;
		}
		if( mComponentImage != null ) {
			mComponentImage			= null;
		}
	}

	#endregion
}
