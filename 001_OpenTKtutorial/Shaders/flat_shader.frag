#version 330 core
out vec4 outputColor;

uniform vec3 baseColor;

void main()
{
    outputColor = vec4(baseColor, 1.0);
}
