/*
 * Carries an annotation call type, and the annotation it concerns, to player event handlers. Both
 * are set by the constructor and can be replaced through the setters.
 */
using System;
using System.Runtime;

using NCommon;

namespace VisualPlayer
{
	/// <summary>
	/// Summary description for Player annotation callback event arguments.
	/// </summary>
	public class PlayerAnnotationEventArgs: EventArgs
	{
		private TAnnotationCallType mType;
		private IPlayerAnnotation mAnnotation;

		public PlayerAnnotationEventArgs(TAnnotationCallType typeParameter, IPlayerAnnotation annotationParameter)
		{
			mType = typeParameter;
			mAnnotation = annotationParameter;
		}

		public TAnnotationCallType Event
		{
			get
			{
				return mType;
			}
			set
			{
				mType = value;
			}
		}

		public IPlayerAnnotation Annotation
		{
			get
			{
				return mAnnotation;
			}
			set
			{
				mAnnotation = value;
			}
		}
	}
}
