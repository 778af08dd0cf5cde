/*
 * Loads a mesh from a file, together with its materials and textures, for drawing by
 * MeshedChessPiece. Materials are forced to a grey diffuse and ambient with alpha 150. Texture
 * files are looked up relative to the mesh file's folder.
 */
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;

namespace Win2
{
	public class MeshClass
	{
		private string MeshFile;
		public Mesh mesh = null;
		public Material[] meshMaterials;
		public Texture[] meshTextures;
		private Microsoft.DirectX.Direct3D.Device device;

		public MeshClass(Microsoft.DirectX.Direct3D.Device device, string MeshFile)
		{
			this.MeshFile = MeshFile;
			this.device = device;
			LoadMesh(MeshFile);
		}

		private void LoadMesh(string file){
			ExtendedMaterial[] mtrl = null;
			System.IO.FileInfo fileinfo = new System.IO.FileInfo(file);
			if(fileinfo.Exists) 
			{ 
				mesh = Mesh.FromFile(file, MeshFlags.Managed, device,out mtrl); 
			} 
			else 
			{ 
				System.Windows.Forms.Application.Exit(); 
			}
			meshTextures = new Texture[mtrl.Length];
			meshMaterials = new Material[mtrl.Length];

			// meshMaterials and meshTextures share indices with the mesh's subsets, which
			// MeshedChessPiece.Draw relies on.
			for(int i=0; i<mtrl.Length; ++i) {
				meshMaterials[i] = mtrl[i].Material3D;
				meshMaterials[i].Diffuse = meshMaterials[i].Ambient = Color.FromArgb(150, 150, 150, 150);
				// An entry with no texture name, a missing file or a load exception keeps a null
				// texture, so its subset is drawn untextured.
				if ((mtrl[i].TextureFilename != null) && (mtrl[i].TextureFilename != string.Empty)) {
					
					try{
						fileinfo = new System.IO.FileInfo(
							fileinfo.DirectoryName + "/" + mtrl[i].TextureFilename);
						if(fileinfo.Exists) {
							meshTextures[i] = TextureLoader.FromFile(
								device, 
								fileinfo.DirectoryName + "/" + 
								mtrl[i].TextureFilename);
						}
					}
					catch {
						meshTextures[i] = null;
					}

				}
			}
		}
	}
}
