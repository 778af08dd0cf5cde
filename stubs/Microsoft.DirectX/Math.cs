// Stand-in for Managed DirectX (Microsoft.DirectX): the vector and matrix members that Win2 calls,
// handed on to System.Numerics, which keeps the same row-vector convention.
using N = System.Numerics;

namespace Microsoft.DirectX
{
	public struct Vector3
	{
		public float X, Y, Z;

		public Vector3(float valueX, float valueY, float valueZ)
		{
			X = valueX; Y = valueY; Z = valueZ;
		}

		internal N.Vector3 Numerics
		{
			get { return new N.Vector3(X, Y, Z); }
		}

		public void TransformCoordinate(Matrix sourceMatrix)
		{
			N.Vector4 v = N.Vector4.Transform(new N.Vector4(Numerics, 1), sourceMatrix.m);
			X = v.X / v.W; Y = v.Y / v.W; Z = v.Z / v.W;
		}

		public void TransformNormal(Matrix sourceMatrix)
		{
			N.Vector3 v = N.Vector3.TransformNormal(Numerics, sourceMatrix.m);
			X = v.X; Y = v.Y; Z = v.Z;
		}

		public static Vector3 operator -(Vector3 left, Vector3 right)
		{
			return new Vector3(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
		}

		// from the viewport's pixels and depth (MinZ to MaxZ) back to world space
		public static Vector3 Unproject(Vector3 v, object viewport, Matrix projection, Matrix view, Matrix world)
		{
			Direct3D.Viewport vp = (Direct3D.Viewport) viewport;
			Vector3 r = new Vector3((v.X - vp.X) * 2 / vp.Width - 1, 1 - (v.Y - vp.Y) * 2 / vp.Height, (v.Z - vp.MinZ) / (vp.MaxZ - vp.MinZ));
			N.Matrix4x4 inverse;
			N.Matrix4x4.Invert(world.m * view.m * projection.m, out inverse);
			r.TransformCoordinate(new Matrix(inverse));
			return r;
		}
	}

	public struct Matrix
	{
		internal N.Matrix4x4 m;

		internal Matrix(N.Matrix4x4 m)
		{
			this.m = m;
		}

		public static Matrix Identity
		{
			get { return new Matrix(N.Matrix4x4.Identity); }
		}

		public static Matrix Translation(float offsetX, float offsetY, float offsetZ)
		{
			return new Matrix(N.Matrix4x4.CreateTranslation(offsetX, offsetY, offsetZ));
		}

		// left-handed: the right-handed look-at towards the target mirrored through the eye
		public static Matrix LookAtLH(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
		{
			return new Matrix(N.Matrix4x4.CreateLookAt(cameraPosition.Numerics, 2 * cameraPosition.Numerics - cameraTarget.Numerics, cameraUpVector.Numerics));
		}

		// left-handed: z is turned before the right-handed projection, so depth goes from 0 at znear to 1 at zfar
		public static Matrix PerspectiveFovLH(float fieldOfViewY, float aspectRatio, float znearPlane, float zfarPlane)
		{
			return new Matrix(N.Matrix4x4.CreateScale(1, 1, -1) * N.Matrix4x4.CreatePerspectiveFieldOfView(fieldOfViewY, aspectRatio, znearPlane, zfarPlane));
		}
	}
}
