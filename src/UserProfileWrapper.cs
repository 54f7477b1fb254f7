/*
 * Converts between save-file bytes and a profile's JSON text. It adds the fixed WRAPPER array in
 * front of the text when writing and removes it when reading. UserProfile uses Wrap when saving
 * and Unwrap when loading, so both must use the same array. Changing its first 8 bytes or its
 * length would make existing saves decode wrongly.
 */
using System;
using System.Text;

public class UserProfileWrapper {

	/*
	 * We wrap the file inside a png, because it makes it too difficult to cheat
	 * using a text editor. Users can't cheat so long as we don't modify the
	 * 8-byte png header
	 */
	private static byte[] WRAPPER = new byte[]{137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 16, 0, 0, 0, 16, 8, 6, 0, 0, 0, 31, 243, 255, 97, 0, 0, 2, 148, 73, 68, 65, 84, 120, 1, 125, 143, 77, 72, 124, 85, 24, 198, 159, 247, 156, 51, 31, 218, 194, 190, 44, 74, 5, 83, 38, 136, 22, 210, 7, 78, 165, 65, 32, 33, 88, 14, 65, 10, 130, 40, 104, 68, 25, 125, 136, 144, 11, 169, 180, 143, 69, 83, 171, 108, 83, 161, 11, 115, 21, 4, 65, 182, 239, 79, 46, 106, 17, 45, 106, 99, 11, 41, 69, 27, 180, 212, 114, 156, 185, 51, 247, 158, 243, 190, 157, 123, 117, 8, 133, 252, 241, 62, 15, 103, 46, 252, 222, 115, 6, 87, 208, 248, 143, 252, 252, 108, 238, 189, 181, 207, 242, 171, 83, 19, 157, 111, 3, 120, 0, 23, 44, 45, 65, 249, 192, 39, 41, 159, 203, 242, 29, 72, 77, 126, 177, 254, 216, 206, 105, 105, 36, 228, 242, 88, 180, 183, 85, 168, 127, 242, 209, 67, 219, 0, 70, 174, 46, 105, 200, 170, 241, 130, 158, 7, 91, 94, 248, 230, 203, 254, 178, 240, 184, 84, 14, 70, 228, 231, 239, 7, 229, 207, 223, 158, 17, 123, 52, 42, 107, 159, 62, 124, 2, 232, 113, 31, 136, 128, 0, 159, 70, 121, 82, 126, 94, 251, 106, 189, 183, 38, 110, 76, 74, 191, 62, 37, 111, 190, 158, 251, 26, 192, 198, 236, 76, 167, 236, 111, 13, 213, 220, 241, 179, 178, 178, 220, 115, 12, 160, 175, 241, 10, 44, 1, 42, 62, 220, 119, 79, 230, 201, 153, 169, 182, 160, 126, 56, 44, 193, 81, 65, 222, 152, 235, 250, 14, 64, 251, 19, 121, 180, 3, 216, 156, 127, 165, 83, 130, 131, 66, 237, 239, 221, 33, 121, 233, 185, 187, 63, 142, 157, 56, 16, 128, 4, 9, 203, 239, 46, 116, 139, 148, 135, 221, 79, 223, 246, 5, 0, 6, 208, 224, 252, 28, 252, 178, 217, 47, 82, 25, 230, 247, 23, 115, 171, 62, 136, 99, 138, 139, 57, 57, 248, 163, 124, 255, 228, 137, 125, 188, 181, 69, 3, 81, 168, 224, 108, 184, 240, 114, 199, 35, 93, 237, 233, 86, 64, 163, 116, 24, 116, 111, 239, 5, 97, 198, 184, 44, 87, 235, 212, 210, 172, 186, 119, 118, 203, 211, 127, 29, 219, 31, 41, 149, 74, 245, 190, 58, 125, 235, 242, 243, 19, 29, 249, 155, 111, 75, 243, 157, 183, 164, 233, 244, 52, 194, 225, 89, 20, 166, 83, 202, 194, 99, 45, 140, 132, 156, 110, 187, 43, 139, 180, 134, 148, 142, 34, 46, 159, 69, 180, 242, 249, 126, 145, 140, 82, 197, 185, 23, 111, 159, 47, 190, 117, 175, 69, 86, 145, 84, 172, 34, 77, 132, 38, 45, 32, 18, 32, 25, 130, 21, 66, 196, 2, 6, 227, 38, 77, 168, 179, 122, 231, 131, 223, 63, 52, 12, 72, 24, 58, 174, 252, 83, 69, 51, 43, 130, 243, 22, 67, 36, 130, 111, 8, 64, 126, 196, 127, 20, 5, 144, 71, 72, 170, 74, 130, 178, 21, 97, 91, 51, 0, 34, 98, 111, 74, 68, 36, 90, 132, 207, 21, 31, 45, 132, 4, 98, 36, 36, 191, 69, 146, 125, 154, 152, 224, 34, 109, 0, 104, 128, 253, 88, 31, 1, 156, 79, 67, 196, 101, 232, 162, 196, 18, 129, 29, 98, 207, 32, 86, 216, 91, 206, 186, 100, 65, 92, 215, 32, 142, 132, 180, 247, 173, 211, 128, 176, 1, 96, 140, 18, 74, 25, 107, 160, 24, 164, 1, 16, 225, 255, 32, 18, 64, 1, 217, 180, 0, 112, 38, 249, 11, 214, 138, 173, 86, 157, 52, 67, 192, 78, 174, 243, 193, 18, 223, 72, 136, 66, 38, 14, 161, 73, 107, 93, 24, 120, 212, 60, 61, 58, 216, 84, 203, 100, 0, 103, 147, 11, 206, 139, 113, 25, 5, 48, 3, 218, 192, 47, 144, 236, 141, 31, 162, 141, 127, 1, 113, 117, 71, 237, 131, 94, 118, 230, 0, 0, 0, 0, 73, 69, 78, 68, 174, 66, 96, 130};
	
	/*
	 * Unwrap the image and return the contents as a string
	 */
	public static string Unwrap(byte[] bytes)
	{
		// Only the first 8 bytes are compared; the rest of the wrapper is skipped by length alone.
		bool hasWrapper = true;
		// The bytes.Length bound keeps short inputs in range, and an empty array runs no
		// iterations and leaves hasWrapper true.
		for(int i = 0; i < 8 && i < bytes.Length; i++)
			if(bytes[i] != WRAPPER[i])
		   	{
					hasWrapper = false;
					break;
			}

		// Input without the wrapper, or too short to hold all of it, is decoded whole as UTF-8, so
		// a plain JSON file still loads. For example, a file of WRAPPER.Length + 2 bytes ending in
		// {} returns {}, and an empty array returns an empty string, which Load turns into an
		// empty profile.
		if(hasWrapper && bytes.Length >= WRAPPER.Length)
			return Encoding.UTF8.GetString(bytes, WRAPPER.Length, bytes.Length-WRAPPER.Length);
		else
			return Encoding.UTF8.GetString(bytes);
		
	}
	
	/*
	 * Take the serialized data as a string, wrap it in an image,
	 * and return the wrapped stream as a byte[] to be written
	 */
	public static byte[] Wrap(string data)
	{
		// The buffer is sized from the UTF-8 byte count, not the character count, so multi-byte
		// characters fit.
		byte[] wrapped = new byte[WRAPPER.Length+Encoding.UTF8.GetByteCount(data)];
		
		//First write the image
		Buffer.BlockCopy(WRAPPER, 0, wrapped, 0, WRAPPER.Length);
		
		//Append the string data to the image
		byte[] serializedBytes = Encoding.UTF8.GetBytes(data);
		// The payload starts right after the wrapper, exactly where Unwrap begins decoding.
		Buffer.BlockCopy(serializedBytes, 0, wrapped, WRAPPER.Length, serializedBytes.Length);

		return wrapped;
	}
}
