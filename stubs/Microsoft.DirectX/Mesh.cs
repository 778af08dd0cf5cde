// Stand-in for Managed DirectX 9 (Microsoft.DirectX.Direct3D): a mesh read from a text .x file is kept as
// the box that bounds its vertices, with one material for each Material in the file.
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Microsoft.DirectX.Direct3D
{
	public enum MeshFlags { Managed }

	public struct ExtendedMaterial
	{
		public Material Material3D;
		public string TextureFilename;
	}

	public struct IntersectInformation
	{
		public float Dist;
	}

	public class Mesh
	{
		private Device device;
		private Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		private Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		private const string Number = @"-?\d+(\.\d+)?";

		public static Mesh FromFile(string filename, MeshFlags options, Device device, out ExtendedMaterial[] materials)
		{
			string text = File.ReadAllText(filename);
			Mesh mesh = new Mesh();
			mesh.device = device;
			// the vertex count, then x;y;z; for each vertex
			MatchCollection n = Regex.Matches(text.Substring(Regex.Match(text, @"\bMesh\b[^{]*\{").Index), Number);
			for(int i=0; i<int.Parse(n[0].Value); ++i) {
				float x = Parse(n[3*i+1]), y = Parse(n[3*i+2]), z = Parse(n[3*i+3]);
				mesh.min = new Vector3(Math.Min(mesh.min.X, x), Math.Min(mesh.min.Y, y), Math.Min(mesh.min.Z, z));
				mesh.max = new Vector3(Math.Max(mesh.max.X, x), Math.Max(mesh.max.Y, y), Math.Max(mesh.max.Z, z));
			}
			// each Material: its face colour (r;g;b;a;), then maybe a TextureFilename
			MatchCollection m = Regex.Matches(text, @"\bMaterial\b[^{]*\{([^}]*)");
			materials = new ExtendedMaterial[m.Count];
			for(int i=0; i<m.Count; ++i) {
				MatchCollection c = Regex.Matches(m[i].Groups[1].Value, Number);
				materials[i].Material3D.Diffuse = Color.FromArgb((int)(Parse(c[3])*255), (int)(Parse(c[0])*255), (int)(Parse(c[1])*255), (int)(Parse(c[2])*255));
				Match texture = Regex.Match(m[i].Groups[1].Value, "TextureFilename[^\"]*\"([^\"]*)\"");
				materials[i].TextureFilename = texture.Success ? texture.Groups[1].Value : null;
			}
			return mesh;
		}

		private static float Parse(Match number)
		{
			return float.Parse(number.Value, CultureInfo.InvariantCulture);
		}

		// a ray against the box that bounds the vertices: every point where it crosses the box's surface
		public bool Intersect(Vector3 rayPos, Vector3 rayDir, out IntersectInformation closestHit, out IntersectInformation[] allHits)
		{
			float[] p = { rayPos.X, rayPos.Y, rayPos.Z }, d = { rayDir.X, rayDir.Y, rayDir.Z };
			float[] lo = { min.X, min.Y, min.Z }, hi = { max.X, max.Y, max.Z };
			float near = float.MinValue, far = float.MaxValue;
			for(int i=0; i<3; ++i) {
				float t1 = (lo[i] - p[i]) / d[i], t2 = (hi[i] - p[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			ArrayList hits = new ArrayList();
			if(near <= far && far >= 0) {
				if(near >= 0) hits.Add(near);
				if(far > near) hits.Add(far);
			}
			allHits = new IntersectInformation[hits.Count];
			for(int i=0; i<hits.Count; ++i) allHits[i].Dist = (float)hits[i];
			closestHit = hits.Count > 0 ? allHits[0] : new IntersectInformation();
			return hits.Count > 0;
		}

		public void DrawSubset(int attributeID)
		{
			device.DrawBox(min, max);
		}
	}
}
