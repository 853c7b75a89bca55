<script>
// The page's concealed values are encrypted under its password: AES-GCM, the key derived with PBKDF2 (SHA-256,
// 100000 rounds); each value is Base64 of its salt (16 bytes), nonce (12 bytes), cipher text and tag.
(function () {
  async function decrypt(text, password) {
    var data = Uint8Array.from(atob(text), function (c) { return c.charCodeAt(0); });
    var material = await crypto.subtle.importKey('raw', new TextEncoder().encode(password), 'PBKDF2', false, ['deriveKey']);
    var key = await crypto.subtle.deriveKey({ name: 'PBKDF2', salt: data.slice(0, 16), iterations: 100000, hash: 'SHA-256' },
      material, { name: 'AES-GCM', length: 256 }, false, ['decrypt']);
    return new TextDecoder().decode(await crypto.subtle.decrypt({ name: 'AES-GCM', iv: data.slice(16, 28) }, key, data.slice(28)));
  }

  async function unlock() {
    var password = window.prompt('%PleaseEnterThePassword%', '');
    if (password === null) return;
    try {
      for (var value of document.querySelectorAll('.encrypted')) {
        value.dataset.value = await decrypt(value.dataset.value, password);
        value.classList.remove('encrypted');
      }
    } catch (e) {
      window.alert('%InvalidDecryptionKey%');
      unlock();
    }
  }

  window.addEventListener('load', unlock);
})();
</script>
