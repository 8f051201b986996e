using UnityEngine;
using System;

/// <summary>
/// Anchor settings.
/// </summary>
[Serializable]
public class AnchorSettings
{
	public PivotType anchorType = PivotType.fixedAlign;
	public Vector2 anchorPoint = new Vector2(0.5f, 0.5f);
}

/// <summary>
/// Aspect settings.
/// </summary>
[Serializable]
public class AspectSettings
{
	public AspectType aspectType = AspectType.scaleWidth;
}

/// <summary>
/// Holds anchor and aspect settings for positioning and sizing.
/// </summary>
[Serializable]
public class Aspect
{
	/// <summary>
	/// Anchor settings for this aspect.
	/// </summary>
	public AnchorSettings anchor = new AnchorSettings();
	
	/// <summary>
	/// Aspect settings for this aspect.
	/// </summary>
	public AspectSettings aspect = new AspectSettings();
	
	/// <summary>
	/// Converts vec to a rect of coordinates ranging from 0.0f and 1.0f.
	/// </summary>
	/// <returns>
	/// The to rect coordinate system.
	/// </returns>
	/// <param name='vec'>
	/// Vec.
	/// </param>
	/// <param name='bbx'>
	/// The bounding box that vec should be mapped to.
	/// </param>
	public static Vector2 TransformToRect( Vector2 vec, Rect bbx )
	{
		// Inverse of TransformFromRect. Example: (150,50) in a rect at (100,0) sized 200x100 gives
		// (0.25,0.5). A zero width or height divides by zero.
		return new Vector2( (vec.x-bbx.x)/bbx.width,
						  (vec.y-bbx.y)/bbx.height );
	}
	
	/// <summary>
	/// Converts vec from a "zero to one" rect coordinate system to a bounding box with arbitrary coordinates.
	/// </summary>
	/// <returns>
	/// vec transformed from a "zero to one" rect.
	/// </returns>
	/// <param name='vec'>
	/// A vector with each component between 0.0f and 1.0f.
	/// </param>
	/// <param name='bbx'>
	/// The rect that vec will be mapped to.
	/// </param>
	public static Vector2 TransformFromRect( Vector2 vec, Rect bbx )
	{
		// Example: (0.25,0.5) in a rect at (100,0) sized 200x100 gives (150,50).
		return new Vector2( bbx.x+vec.x*bbx.width,
					      bbx.y+vec.y*bbx.height );
	}
	
	/// <summary>
	/// Find the relative offset for the anchor point when the display changes resolution.
	/// </summary>
	/// <returns>
	/// Pixel offset from the old screen position.
	/// </returns>
	/// <param name='oldPixelRect'>
	/// The initial pixel coordinates of the region we're tracking.
	/// </param>
	/// <param name='oldContext'>
	/// The initial resolution we are converting from.
	/// </param>
	/// <param name='newContext'>
	/// The new resolution we are converting to.
	/// </param>
	public Vector2 GetAnchorPointOffset( Rect oldPixelRect, Rect oldContext, Rect newContext )
	{		
		//First, find out where the anchor point is in pixel space
		var pixelAnchor = TransformFromRect( anchor.anchorPoint, oldPixelRect );
		
		//Convert the pixel anchor point to a zero beased coordinate system, where (0,0) is the upper left corner, and (1,1) is in the lower right corner
		var zeroBasedAnchor = TransformToRect( pixelAnchor, oldContext );
		
		//Now convert the zero based anchor point to the new context coordinates
		zeroBasedAnchor = TransformFromRect( zeroBasedAnchor, newContext );
		
		//Now find the difference between the anchor points.  This is the amount of pixels to offset on resolution change.
		return zeroBasedAnchor-pixelAnchor;
	}
	
	/// <summary>
	/// Calculates the how much to scale on the x and y components based on the screen res
	/// </summary>
	/// <returns>
	/// The scale multiplier.
	/// </returns>
	/// <param name='type'>
	/// Type of scaling we are going to use.
	/// </param>
	/// <param name='oldPixelRect'>
	/// The pixel-coordinates of the region we want to scale.
	/// </param>
	/// <param name='oldContext'>
	/// The resolution to convert from.
	/// </param>
	/// <param name='newContext'>
	/// The new resolution, to convert to.
	/// </param>
	private Vector2 GetScaleMultiplier( AspectType type, Rect oldPixelRect, Rect oldContext, Rect newContext )
	{
		//We are actually going to use the oldPixelRect size, because we may want to create scalers for elements from the parent Element2D
		
		Vector2 scalar = new Vector2(1.0f, 1.0f);
		// Width over height of the element itself, not the screen; a zero height makes this
		// infinite or NaN.
		float aspectRatio = oldPixelRect.width/oldPixelRect.height;
		
		switch( type )
		{
		case AspectType.scaleWithResolution:
			// Example: 800x600 to 1600x900 gives a scale of (2, 1.5), which can distort the
			// element.
			scalar.x = newContext.width/oldContext.width;
			scalar.y = newContext.height/oldContext.height;
			break;
			
		case AspectType.keepPixelSize:
			//Nothing, leave the scalar at 1,1
			break;
			
		case AspectType.scaleWidth:
			//The width has changed from oldResolution to newResolution
			scalar.x = newContext.width/oldContext.width;
			//The height must now change proportionally to the width, and the aspect ratio
			scalar.y = (oldPixelRect.width*scalar.x)/aspectRatio/oldPixelRect.height;
			break;
			
		case AspectType.scaleHeight:
			//The height has changed from oldResolution to newResolution
			scalar.y = newContext.height/oldContext.height;
			//The width must now change proportionally to the height, and the aspect ratio
			scalar.x = (oldPixelRect.height*scalar.y*aspectRatio)/oldPixelRect.width;
			break;
			
		case AspectType.scaleHeightOnly:
			// Width stays at its old pixel size.
			scalar.y = newContext.height/oldContext.height;
			break;
			
		case AspectType.scaleWidthOnly:
			// Height stays at its old pixel size.
			scalar.x = newContext.width/oldContext.width;
			break;
		}
		
		return scalar;
	}
	
	/// <summary>
	/// Scales the around an arbitrary anchor point.
	/// </summary>
	/// <returns>
	/// The around anchor.
	/// </returns>
	/// <param name='r'>
	/// The rectangle to scale.
	/// </param>
	/// <param name='scale'>
	/// The scale multipliers we will apply to rect.
	/// </param>
	private Rect ScaleAroundAnchor( Rect r, Vector2 scale )
	{
		//Now we must move the rect around its new scaled anchor point
		r.x -= anchor.anchorPoint.x*(r.width*(scale.x-1.0f));
		// Shifting by the anchor fraction of the size change keeps the anchor point fixed.
		// Example: anchor 0.5, width 100, scale 2 moves x left by 50.
		r.y -= anchor.anchorPoint.y*(r.height*(scale.y-1.0f));
		//Change the width and height
		r.width *= scale.x;
		r.height *= scale.y;
		
		return r;
	}
	
	/// <summary>
	/// Converts the rect to its new presentation, based on the old and new contexts (resolutions).
	/// </summary>
	/// <returns>
	/// A rect scaled and moved appropriately for newContext.
	/// </returns>
	/// <param name='oldPixelRect'>
	/// The rect holding positions of the elements at oldContext.
	/// </param>
	/// <param name='oldContext'>
	/// The resolution that positions were calculated in.
	/// </param>
	/// <param name='newContext'>
	/// The new resolution that we will base positions from now.
	/// </param>
	public Rect ConvertRectToNewContext( Rect oldPixelRect, Rect oldContext, Rect newContext )
	{
		// Order matters: the rect is first moved so its anchor follows the screen, then scaled
		// around that anchor.
		Rect rect = oldPixelRect;
		
		//First offset the rect's position according to where it's anchor point is
		Vector2 anchorPosChange = GetAnchorPointOffset( oldPixelRect, oldContext, newContext );
		
		//Now move the rect by that much
		rect.x += anchorPosChange.x;
		// Scaling below starts from this moved rect, but the scale factors are still computed from
		// the original rect.
		rect.y += anchorPosChange.y;
		
		////////////////////
		//Scale as necessary
		
		Vector2 scale = GetScaleMultiplier( aspect.aspectType, oldPixelRect, oldContext, newContext );
		rect = ScaleAroundAnchor( rect, scale );
			
		return rect;
	}
}
