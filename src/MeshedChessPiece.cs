/*
 * Renders a chess piece as a shared mesh placed at the piece's x,y,z, with the piece's own bitmap
 * as a texture on the mesh's last subset. SetTextureState enables alpha blending and sets up the
 * texture stages, and Draw turns blending off when it finishes, so SetTextureState needs calling
 * before each Draw. Intersect lets a caller test whether a picking ray hits this piece.
 */
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;

namespace Win2
{
	public class MeshedChessPiece: ChessPiece
	{
		private MeshClass PieceMesh;
		private Bitmap bitmap;
		private Microsoft.DirectX.Direct3D.Texture pieceTex;
		private Microsoft.DirectX.Direct3D.Device device = null;

		public MeshedChessPiece(Microsoft.DirectX.Direct3D.Device device, MeshClass PieceMesh, Bitmap bitmap , ChessType type, int col, int row, int Value, bool isBlack, BoardDrawClass board):base(type, col, row, Value, isBlack, board)
		{
			this.device = device;
			this.PieceMesh = PieceMesh;
			this.bitmap = bitmap;
			// The texture is built once from the bitmap, in the managed pool.
			pieceTex =  new Microsoft.DirectX.Direct3D.Texture(device, bitmap, Usage.SoftwareProcessing, Pool.Managed);		

		}

		/// <summary>
		/// Moves the ray into the mesh's local space by undoing the piece's translation. The origin
		/// is translated, and the direction is transformed as a normal, so the translation leaves
		/// it unchanged.
		/// </summary>
		public bool Intersect(Vector3 V0, Vector3 V)
		{
	        IntersectInformation info_NearestHit = new IntersectInformation();
            IntersectInformation[] info_AllHits = new IntersectInformation[4];
		
			Matrix InverseMatrix= Matrix.Translation(-x, -y, -z);
			V0.TransformCoordinate(InverseMatrix );
			V.TransformNormal(InverseMatrix );
	            
			PieceMesh.mesh.Intersect(V0, V, out info_NearestHit, out info_AllHits );
	 		if (info_AllHits.Length > 0) 
				return true;
			else 
				return false;

		}

	 	public void SetTextureState()
		{
			// use alpha value from the diffuse *texture* for blending;
			device.RenderState.BlendOperation = BlendOperation.Add;
			// Output = source * (1 - source alpha) + destination * source alpha.
			device.RenderState.SourceBlend = Blend.InvSourceAlpha;
			device.RenderState.DestinationBlend = Blend.SourceAlpha;
			device.RenderState.AlphaBlendEnable = true;


			// Setup the texture stage states
			device.TextureState[0].TextureCoordinateIndex = 0;
			device.TextureState[0].ColorArgument1 = TextureArgument.TextureColor;
			device.TextureState[0].ColorArgument2 = TextureArgument.Diffuse;
			// Stage 0 mixes the texture colour and the diffuse colour, weighted by the diffuse
			// alpha.
			device.TextureState[0].ColorOperation = TextureOperation.BlendDiffuseAlpha;
			device.SamplerState[0].MagFilter = TextureFilter.Linear;
			device.SamplerState[0].MinFilter = TextureFilter.Linear;


			device.TextureState[1].TextureCoordinateIndex = 1;
			device.TextureState[1].ColorOperation = TextureOperation.SelectArg1;
			device.SamplerState[1].MagFilter = TextureFilter.Linear;
			device.SamplerState[1].MinFilter = TextureFilter.Linear;
		}

		public void Draw()
		{
			device.Transform.World = Matrix.Translation(x, y, z);

			int i;
			// Every subset but the last uses the mesh's own textures with a plain material, white
			// when focused and peach otherwise. The loop leaves i at the last subset index.
			for (i = 0; i < PieceMesh.meshMaterials.Length-1; i++) 
			{	
			
					Material mtrl = new Material();
					if(isFocusOn) {
						mtrl.Diffuse = mtrl.Ambient = Color.White;
						device.Material = mtrl;
					} else {
						mtrl.Diffuse = mtrl.Ambient = Color.PeachPuff;
						device.Material = mtrl;
					}
					device.SetTexture(0, PieceMesh.meshTextures[i]);
					PieceMesh.mesh.DrawSubset(i);
				
			}

			// Display Bitmap on the last subset
			device.SetTexture(0, pieceTex);
			
			// The last subset carries the piece bitmap. Blending is switched off afterwards, so
			// later draws are unaffected until SetTextureState runs again.
			PieceMesh.mesh.DrawSubset(i++);
			device.RenderState.AlphaBlendEnable = false;

		}
	}
}
