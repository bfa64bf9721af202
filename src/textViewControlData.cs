/*
 * Describes one text page: its text, name, sound and three picture settings. Both constructors
 * fill all three image slots, and the copy constructor makes new picture objects rather than
 * sharing the source's.
 */
using UnityEngine;

public class textViewControlData 
{
	public	class textViewControlDataImage
	{
		public	string			image;
		public	Vector3			pos;
		public	Vector3			scale;
		public	float			rot;
		/// <summary>
		/// Only when this is true does textViewControl apply pos, scale and rot; otherwise the
		/// picture keeps the transform it already has.
		/// </summary>
		public	bool			posover;
		
		public textViewControlDataImage()
		{
			image = string.Empty;
			pos = Vector3.zero;
			scale = Vector3.one;
			rot = 0f;
			posover = false;
		}
		public textViewControlDataImage( textViewControlDataImage d )
		{
			image = d.image;
			pos = d.pos;
			scale = d.scale;
			rot = d.rot;
			posover = d.posover;
		}
	}

	public	string							text;
	public	string							name;
	public	string							sound;
	public	textViewControlDataImage[]		image = new textViewControlDataImage[3];
	
	public textViewControlData()
	{
		image[0] = new textViewControlDataImage();
		image[1] = new textViewControlDataImage();
		image[2] = new textViewControlDataImage();
		
		text = string.Empty;
		name = string.Empty;
		sound = string.Empty;
	}
	public textViewControlData( textViewControlData d )
	{
		image[0] = new textViewControlDataImage( d.image[0] );
		image[1] = new textViewControlDataImage( d.image[1] );
		image[2] = new textViewControlDataImage( d.image[2] );
		
		text = d.text;
		name = d.name;
		sound = d.sound;
	}
}
