/*
 * Filters UI raycasts so that a hit counts only where the sprite pixel under the pointer has
 * non-zero alpha and, for filled images, only inside the currently filled region. The screen point
 * becomes a position measured from the rect's bottom-left corner and is then mapped to a texture
 * pixel by Image type: proportionally for simple and filled images, and with fixed borders for
 * sliced ones. Start must run before any raycast arrives, because the Image is cached there. The
 * texture must be readable.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(RectTransform))]
[RequireComponent (typeof(Image))]
public class RaycastMask : MonoBehaviour, ICanvasRaycastFilter {
  private Image m_Image;

  /// <summary>
  /// Refreshed from the Image on every raycast, so a sprite swapped at runtime is honoured.
  /// </summary>
  private Sprite m_Sprite;



  /// <summary>
  /// The UI raycaster calls this for each candidate hit, and returning false lets the ray pass
  /// through to whatever lies behind.
  /// </summary>
  public virtual bool IsRaycastLocationValid (
              Vector2 screenPosition,
              Camera eventCamera
              ) {
    m_Sprite = m_Image.sprite;
    var rect = (RectTransform)transform;
    RectTransformUtility.ScreenPointToLocalPointInRectangle (rect, screenPosition, 
      eventCamera, out var localPoint);
    // The local point is relative to the pivot, and adding pivot times size moves the origin to
    // the bottom-left corner; for example, width 200, pivot 0.5 and local x -100 give 0.
    var localFromBottomLeft = new Vector2 (localPoint.x + rect.pivot.x * rect.rect.width, 
                               localPoint.y + rect.pivot.y * rect.rect.height);
		var spriteRect = m_Sprite.textureRect;
    var uiRect = rect.rect;
    
    var texRelative = new Vector2Int (0, 0);
    // Fraction of the rect's width and height, for example x 50 in a 200-wide rect gives 0.25.
    var uiRelative = new Vector2 (localFromBottomLeft.x / uiRect.width, localFromBottomLeft.y / uiRect.height);
    var contains = false;
    switch (m_Image.type) {
      case Image.Type.Filled:
        // The position is scaled into the sprite's texture rectangle, which can be an atlas
        // sub-region; for example, rect x 64, width 128 and fraction 0.25 give pixel 96.
        texRelative = new Vector2Int ( Mathf.FloorToInt (spriteRect.x + spriteRect.width  * uiRelative.x),
                                       Mathf.FloorToInt (spriteRect.y + spriteRect.height * uiRelative.y));
        if (m_Image.fillMethod == Image.FillMethod.Horizontal || m_Image.fillMethod == Image.FillMethod.Vertical) {
          var fill = 0f;
          switch (m_Image.fillMethod) {
            case Image.FillMethod.Horizontal:
              fill = uiRelative.x;
              break;
            case Image.FillMethod.Vertical:
              fill = uiRelative.y;
              break;
          }

          // Origin 0 fills from the left or bottom, origin 1 from the far edge; with fillAmount
          // 0.3 and origin 1, a hit at 0.8 is inside because 0.8 is at least 0.7.
          contains = m_Image.fillOrigin == 0 && fill <= m_Image.fillAmount
                  ||  m_Image.fillOrigin == 1 && fill >= (1 - m_Image.fillAmount);

        }
        else {
          // For radial fills, rotForward is the hit as a vector from the fill's pivot point,
          // angleOffset is the angle where the sweep starts, and fillRange is the full sweep in
          // radians.
          Vector2 rotForward = default (Vector2);
          var fillAngle = 0f;
          var angleOffset = 0f;
          var fillRange = 0f;

          switch (m_Image.fillMethod) {
            case Image.FillMethod.Radial90:
              // Quarter sweep around a corner, where each origin shifts the vector so that it
              // starts at that corner.
              fillRange = Mathf.PI / 2;
              switch ((Image.Origin90)m_Image.fillOrigin) {
                case Image.Origin90.BottomLeft:
                  rotForward = uiRelative;
                  angleOffset = 0;
                  break;
                case Image.Origin90.BottomRight:
                  rotForward    = uiRelative + Vector2.left;
                  angleOffset = Mathf.PI / 2;
                  break;
                case Image.Origin90.TopLeft:
                  rotForward    = uiRelative + Vector2.down;
                  angleOffset = Mathf.PI / -2;
                  break;
                case Image.Origin90.TopRight:
                  rotForward    = uiRelative - Vector2.one;
                  angleOffset = -Mathf.PI;
                  break;
              }
              
              break;
					case Image.FillMethod.Radial180:
						// Half sweep around an edge midpoint, with the axis along that edge
						// doubled so the half-disc spans -1 to 1.
						fillRange = Mathf.PI;
            switch ((Image.Origin180)m_Image.fillOrigin) {
              case Image.Origin180.Bottom:
								rotForward = new Vector2 (2 * uiRelative.x - 1, uiRelative.y);
								angleOffset = 0;
                break;
              case Image.Origin180.Right:
                rotForward    = new Vector2 (uiRelative.x - 1, 2 * uiRelative.y - 1);
                angleOffset = Mathf.PI / 2;
                break;
              case Image.Origin180.Left:
                rotForward    = new Vector2 (uiRelative.x, 2 * uiRelative.y - 1);
                angleOffset = Mathf.PI / -2;
                break;
              case Image.Origin180.Top:
								rotForward = new Vector2 (2 * uiRelative.x - 1, uiRelative.y - 1);
                angleOffset = -Mathf.PI;
                break;
            }
						break;
					case Image.FillMethod.Radial360:
						// Full sweep around the centre, with both axes scaled to -1 to 1.
						rotForward = new Vector2(2 * uiRelative.x - 1, 2 * uiRelative.y - 1);
						fillRange = Mathf.PI * 2;
            switch ((Image.Origin360)m_Image.fillOrigin) {
              case Image.Origin360.Bottom:
								angleOffset = Mathf.PI / -2;
                break;
              case Image.Origin360.Right:
								angleOffset = 0;
                break;
              case Image.Origin360.Top:
                angleOffset = Mathf.PI / 2;
                break;
              case Image.Origin360.Left:
								angleOffset = -Mathf.PI;
                break;
            }

						break;
          
				}

        // Atan2 gives -π to π, and adding 2π below the offset makes angles grow steadily from the
        // start; for example, with origin Right, a point straight below the centre gives -π/2,
        // which becomes 3π/2.
        fillAngle = Mathf.Atan2 (rotForward.y, rotForward.x);

        if (fillAngle < angleOffset) {
          fillAngle += Mathf.PI * 2;
        }
        // Clockwise fills cover the far end of the sweep and counter-clockwise fills the start;
        // for example, Radial360 from Right, counter-clockwise, with fillAmount 0.25 accepts
        // angles up to π/2.
        contains = (m_Image.fillClockwise)
                 ? fillAngle >= angleOffset + fillRange * (1 - m_Image.fillAmount)
                 : fillAngle <= angleOffset + fillRange * m_Image.fillAmount;

        }
        break;
      case Image.Type.Sliced:{
        // Borders keep native pixel size and only the centre stretches; border holds left, bottom,
        // right and top in x, y, z and w.
        var border = m_Sprite.border;
        contains = true;

        if (localFromBottomLeft.x < border.x) {
          texRelative.x = Mathf.FloorToInt (spriteRect.x + localFromBottomLeft.x);
        }
        else if (localFromBottomLeft.x > uiRect.width - border.z) {
          // Measured back from the right edge so the right border keeps its pixel width.
          texRelative.x = Mathf.FloorToInt (spriteRect.x + spriteRect.width - (uiRect.width - localFromBottomLeft.x));
        }
        else {
          // For example, width 300, borders of 10, a 40-pixel sprite at x 0, and local x 155 give
          // 10 + 145/280 × 20, which floors to 20.
          texRelative.x = Mathf.FloorToInt (spriteRect.x + border.x + (localFromBottomLeft.x - border.x) / (uiRect.width -  border.x - border.z) * (spriteRect.width - border.x - border.z));
        }

        if (localFromBottomLeft.y < border.y) {
          texRelative.y = Mathf.FloorToInt (spriteRect.y + localFromBottomLeft.y);
        }
        else if (localFromBottomLeft.y > uiRect.height - border.w) {
          texRelative.y = Mathf.FloorToInt (spriteRect.y + spriteRect.height - (uiRect.height - localFromBottomLeft.y));
        }
        else {
          texRelative.y = Mathf.FloorToInt (spriteRect.y + border.y + (localFromBottomLeft.y - border.y) / (uiRect.height -  border.y - border.w) * (spriteRect.height - border.y - border.w));
        }
        break;
      }
      default:
        // Simple, tiled and any other types use the proportional mapping with no region test.
        contains = true;
        texRelative = new Vector2Int ( Mathf.FloorToInt (spriteRect.x + spriteRect.width  * uiRelative.x),
                                       Mathf.FloorToInt (spriteRect.y + spriteRect.height * uiRelative.y));


        break;
    }
      
     
	  
    try {
      // GetPixel throws a UnityException on a texture that is not readable, which sends control to
      // the catch.
      contains &= 0 < m_Sprite.texture.GetPixel (texRelative.x, texRelative.y).a;
      return contains;
    }
    catch (UnityException e) {
      Debug.LogError ("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'");
      Debug.LogException (e);
      // Rejecting the hit leaves the image unclickable until the texture is made readable.
      return false;
    }
  }

  
  void Start () {
    // Cached once here, before raycasts start using it.
    m_Image = GetComponent<Image>();
  }
}
