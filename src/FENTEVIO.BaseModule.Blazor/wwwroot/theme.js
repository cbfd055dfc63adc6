// Called by BaseMainLayout when the dark-mode toggle changes: marks the page as dark or light.
window.themeHelper = {
    toggleTheme: function () {
        document.body.classList.toggle("dark-theme");
    }
};
