/*
 * Shows a number on up to three child digit sprites. Start finds one UISprite per name in
 * DigitSpriteNames and marks the component initialized. SetValue then splits the value into
 * digits, shows one sprite per digit and hides the rest. SetValue needs Start to have run first,
 * because the sprite slots stay null until then.
 */
namespace Quest {
    internal class LastCountView : BaseComponent {
        /// <summary>
        /// Sized from the name list so that each name maps to the slot with the same index.
        /// </summary>
        private UISprite[] digitSprites = new UISprite[DigitSpriteNames.Length];

        public LastCountView() {
        }

        /// <summary>
        /// Builds a new array on every read.
        /// </summary>
        private static string[] DigitSpriteNames {
            get {
                return new string[]{"Num_Unachieved_001", "Num_Unachieved_010", "Num_Unachieved_100"};
            }
        }

        protected override System.Collections.IEnumerator Start() {
            int index = 0;
            while (index < digitSprites.Length) {
                UnityEngine.GameObject obj = BaseComponent.SearchObject(gameObject, DigitSpriteNames[index]);
                digitSprites[index] = obj.GetComponent<UISprite>();
                index++;
            }
            _initialized = true;
            yield break;
        }

        public void SetValue(int value) {
            int[] digits = AttractInput.AttractUserInput.Singleton.NumberNumData(value);
            // A null or empty result becomes a single zero digit, so the first sprite still shows.
            if (digits == null || digits.Length == 0) {
                digits = new int[1];
            }

            // If there are more digits than sprites, the extra digits are dropped. For example,
            // four digits fill only slots 0 to 2.
            for (int i = 0; i < digitSprites.Length; i++) {
                if (i < digits.Length) {
                    BaseComponent.SetupSpriteNum(digitSprites[i], digits[i], 2);
                    digitSprites[i].gameObject.SetActive(true);
                } else {
                    digitSprites[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
