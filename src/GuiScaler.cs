/*
 * Fits a fixed design resolution into the current screen while keeping its aspect ratio. The
 * constructor measures the screen once and stores a uniform scale and a centring offset, and
 * GetRect then maps design-space rectangles to screen pixels with them.
 */
using UnityEngine;

/// <summary>
/// 画面比率の計算をする
/// </summary>
public class GuiScaler
{
	/// <summary>
	/// Screen pixels per design unit. Screen is read only in Calc, so a resolution change needs a
	/// new instance.
	/// </summary>
	float _scale;
	Vector2 _offset;
	
	public GuiScaler( int fixWidth = 640, int fixHeight = 960, bool isPortrait = false )
	{
		Calc( fixWidth, fixHeight, isPortrait );
	}
	
	void	Calc( int w, int h, bool portrait )
	{
		// 画面比率を調べて、固定比率かどうかを判断する
		float fw = ( portrait ) ? h : w;
		float fh = ( portrait ) ? w : h;
		float ratio = fw / fh;
		
		// With the defaults on a 1080×1920 screen: ratio 640/960≈0.667 and r=0.5625, so rr≈0.844
		// takes the first branch. That gives y≈0.078, scale 1080/640=1.6875 and a 150 px offset at
		// top and bottom.
		float r = (float) Screen.width / Screen.height;
		float rr = r / ratio;
		// 固定比率より横・縦に余白が発生する場合、スケールを求める
		// 固定比率の半分以下に縮小されることは、実際あまり無害なので無視する
		Rect	drawRect = new Rect( 0f, 0f, 1f, 1f );
		if ( 1f > rr )
		{
			drawRect.x = 0f;
			drawRect.width = 1f;
			drawRect.y = ( 1f - rr ) / 2;
			drawRect.height = rr;
			_scale = Screen.width / fw;
		} else {
			rr = 1f / rr;
			drawRect.x = ( 1f - rr ) / 2;
			drawRect.width = rr;
			drawRect.y = 0;
			drawRect.height = 1f;
			_scale = Screen.height / fh;
		}
		// ドットバイドットのクリアーな描画のため、小数点オフセットを求めておく
		_offset.x = drawRect.x * Screen.width;
		_offset.y = drawRect.y * Screen.height;
	}
	
	public Rect		GetRect( float x, float y, float width, float height )
	{
		Rect ret = new Rect( _offset.x + x * _scale, _offset.y + y * _scale, width * _scale, height * _scale );
		return ret;
	}
	
	public Rect		GetRect( Rect rect )
	{
		return GetRect( rect.x, rect.y, rect.width, rect.height );
	}

  public Rect   GetRectHalf( float x, float y, float width, float height ){
    // Every component is halved, the offset included.
    Rect ret = new Rect( (_offset.x + x * _scale)/2, (_offset.y + y * _scale)/2, width * _scale/2, height * _scale/2);
    return ret;
  }

  public Rect   GetRectHalf( Rect rect )
  {
    return GetRectHalf( rect.x, rect.y, rect.width, rect.height );
  }

}
