/*
 * Tests whether a width and height match a mobile screen. Below 4000 wide, it accepts a few fixed
 * heights, some needing a set width-minus-height gap, or an exact ratio match.
 */
namespace FileSort.util
{
    public partial class MobileDeviceScreen
    {
        /**
         * 是不是移动设备屏幕大小
         */
        public static bool isMobileDeviceScreenByRatio(int width, int height)
        {
            int diff = width - height;
            // The last alternative sits outside the width < 4000 parentheses and stands alone. The
            // ratio tests compare the int height with a double product, so only an exact match
            // passes.
            return width < 4000 &&
                    ((height == 2280 && diff == 624) // v11No4, v16 14:27
                    || (height == 2340 && diff == 624) // iphone12Mini, v15Pro 15:64, iPhone 15 Pro 15:0:65; mi12 13:0:64
                    || height == 2400 // nova7
                    || height == 2640 // v22No2
                    || height == 19.5 / 9 * width
                    || height == 19.3 / 9 * width
                    || height == 19.0 / 9 * width
                    || height == 17.9 / 9 * width
                    || height == 17.0 / 9 * width
                    || height == 16.0 / 9 * width
                    || height == 16.0 / 10 * width)
                    || height == 2400 && (width >= 4000 && width < 4400);  // V27
        }
    }

}
